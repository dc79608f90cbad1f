// Stand-in for the iTween animation asset: the camera fade object, FadeTo, Hash, points along a path, and iTweenPath's named paths.
// Fades take effect at once; nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public const string cameraFadeName = "iTween Camera Fade";
	// how dark the camera fade is now (0 clear, 1 covered)
	public static float cameraFadeAmount;

	public static GameObject CameraFadeAdd(Texture2D texture)
	{
		var fade = GameObject.Find(cameraFadeName);
		return fade != null ? fade : new GameObject(cameraFadeName);
	}
	public static void CameraFadeTo(float amount, float time) { cameraFadeAmount = amount; }
	public static void CameraFadeFrom(float amount, float time) { cameraFadeAmount = 0; }

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		float alpha = System.Convert.ToSingle(args["alpha"]);
		foreach (var t in target.allTransforms())
			if (t.renderer != null) { var c = t.renderer.material.color; c.a = alpha; t.renderer.material.color = c; }
	}

	// a point along a smooth curve through the nodes: 0 at the first, 1 at the last
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path.Length == 1) return path[0];
		var p = new List<Vector3> { path[0] + (path[0] - path[1]) };
		p.AddRange(path);
		p.Add(path[path.Length - 1] + (path[path.Length - 1] - path[path.Length - 2]));
		int sections = path.Length - 1;
		percent = Mathf.Clamp01(percent);
		int i = System.Math.Min((int)(percent * sections), sections - 1);
		float u = percent * sections - i;
		Vector3 a = p[i], b = p[i + 1], c = p[i + 2], d = p[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
}

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		var path = ((iTweenPath[])FindObjectsOfType(typeof(iTweenPath))).FirstOrDefault(p => p.pathName == requestedName);
		return path == null ? null : path.nodes.ToArray();
	}
}
