// Stands in for StrangeIoC's [Inject] attribute (declared without a namespace, as strange does).
using System;

[AttributeUsage(AttributeTargets.Property)]
public class Inject : Attribute
{
	public Inject()
	{
	}

	public Inject(object name)
	{
		this.name = name;
	}

	public object name { get; private set; }
}
