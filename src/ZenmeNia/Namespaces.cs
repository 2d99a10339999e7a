// Namespaces of the studio's own code that the scripts import but whose types are not used here.
namespace ZenmeNiaM31 { }
namespace ZenmeNia.Guid { }
namespace ZenmeNia.Purchase { }
namespace Game.Event { }
