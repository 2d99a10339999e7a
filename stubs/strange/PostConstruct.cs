// Stands in for StrangeIoC's [PostConstruct] attribute: the method runs after injection.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PostConstruct : Attribute
{
}
