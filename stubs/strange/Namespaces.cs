// Stands in for the StrangeIoC namespaces that the scripts import but take nothing from. A namespace
// exists for other assemblies only through a type in it, hence one internal marker each.

namespace strange.extensions.command.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.context.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.context.impl
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.injector.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.mediation.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.pool.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.signal.api
{
	internal static class NamespaceMarker
	{
	}
}
