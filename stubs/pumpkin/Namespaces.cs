// Stand-in for the uniSWF-style Flash GUI library: namespaces that src/ names in using directives but takes
// nothing from; each holds an empty internal marker so the namespace exists.
namespace pumpkin.errors { internal static class Namespace { } }
namespace pumpkin.events.types { internal static class Namespace { } }
namespace pumpkin.geom { internal static class Namespace { } }
namespace pumpkin.net { internal static class Namespace { } }
namespace pumpkin.net.types { internal static class Namespace { } }
namespace pumpkin.swf { internal static class Namespace { } }
namespace pumpkin.utils { internal static class Namespace { } }
