// Stand-in for the Spine runtime: a skeleton animation that keeps what the game sets.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public Spine.AnimationState state = new Spine.AnimationState();
	public string AnimationName;
	public float timeScale = 1f;
}

public class SpineAnimationAttribute : Attribute
{
	public SpineAnimationAttribute() { }
	public SpineAnimationAttribute(string startsWith, string dataField) { }
}

namespace Spine
{
	public class Skeleton
	{
		public bool flipX, flipY;
		public Color color = new Color(1, 1, 1, 1);

		public void SetColor(Color c) { color = c; }
	}

	public class TrackEntry
	{
		public string animationName;
		public bool loop;
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			// This stub takes any name, unlike the Spine runtime, which throws when the skeleton
			// has no animation of that name.
			return tracks[trackIndex] = new TrackEntry { animationName = animationName, loop = loop };
		}

		// The animation last set on that track, or null.
		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}
	}
}
