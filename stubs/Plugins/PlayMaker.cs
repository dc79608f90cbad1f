// Stand-in for PlayMaker (HutongGames): the game only names its namespace; a namespace exists for other assemblies only with a type in it.
namespace HutongGames.PlayMaker { public static class FsmNamespace { } }
