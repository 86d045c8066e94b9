// Stand-in for namespaces that src only imports (Pool Manager, PlayMaker extras, Modern UI Pack,
// SimpleJSON and Unity modules whose types src never names): declared empty so `using` compiles.
namespace PathologicalGames { }
namespace HutongGames.Extensions { }
namespace HutongGames.PlayMaker.Actions { }
namespace Michsky.MUIP { }
namespace SimpleJSON { }
namespace UnityEngine.Video { }
namespace UnityEngine.Audio { }
namespace UnityEngine.Rendering { }
namespace UnityEngine.SceneManagement { }
