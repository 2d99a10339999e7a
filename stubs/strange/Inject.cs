// Stands in for StrangeIoC's [Inject] attribute (declared without a namespace, as strange does).
using System;

[AttributeUsage(AttributeTargets.Property)]
public class Inject : Attribute
{
}
