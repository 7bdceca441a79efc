// Stand-in of the iTween plug-in's path parts: iTweenPath (a named list of path nodes on an object)
// and iTween.PointOnPath (the point at a percent along the Catmull-Rom curve through the nodes, as
// iTween computes it).
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = string.Empty;
	public List<Vector3> nodes = new List<Vector3>();
}

public static class iTween
{
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		return Interp(PathControlPointGenerator(path), percent);
	}

	/// <summary>The path with one extra control point at each end (or wrapped round for a closed path).</summary>
	static Vector3[] PathControlPointGenerator(Vector3[] path)
	{
		Vector3[] _points = new Vector3[path.Length + 2];
		Array.Copy(path, 0, _points, 1, path.Length);
		int _last = _points.Length - 1;
		_points[0] = _points[1] + (_points[1] - _points[2]);
		_points[_last] = _points[_last - 1] + (_points[_last - 1] - _points[_last - 2]);
		if (_points[1] == _points[_last - 1])
		{
			_points[0] = _points[_last - 2];
			_points[_last] = _points[2];
		}
		return _points;
	}

	static Vector3 Interp(Vector3[] pts, float t)
	{
		int _numSections = pts.Length - 3;
		int _currPt = Mathf.Min(Mathf.FloorToInt(t * _numSections), _numSections - 1);
		float u = t * _numSections - _currPt;
		Vector3 a = pts[_currPt];
		Vector3 b = pts[_currPt + 1];
		Vector3 c = pts[_currPt + 2];
		Vector3 d = pts[_currPt + 3];
		return ((d - a + (b - c) * 3f) * (u * u * u)
			+ (a * 2f - b * 5f + c * 4f - d) * (u * u)
			+ (c - a) * u
			+ b * 2f) * 0.5f;
	}
}
