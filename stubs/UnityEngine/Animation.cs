// Stand-in for the Unity engine: the animator with its clips and events, and the navigation agent.
// The host's controllers and clips stand for the animation assets a scene would load.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public bool looping;
		public List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	// Its clips (each a state named after its clip), the default state, and which bool plays
	// which state while true.
	public class RuntimeAnimatorController : Object
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		public string defaultState;
		public Dictionary<string, string> bools = new Dictionary<string, string>();
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
		public float normalizedTime;
	}

	public enum AvatarTarget { LeftHand }

	public struct MatchTargetWeightMask
	{
		public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;
		[NonSerialized] public string state;
		[NonSerialized] float time, fade;
		[NonSerialized] Vector3? matchFrom;
		[NonSerialized] Vector3 matchTo;
		[NonSerialized] float matchStart, matchEnd;

		AnimationClip Clip { get { return runtimeAnimatorController.clips.Find(c => c.name == state); } }

		internal override void OnEnabled()
		{
			state = null;
			Play(runtimeAnimatorController.defaultState);
		}

		public static int StringToHash(string s)
		{
			int h = -2128831035;
			foreach (char c in s) h = (h ^ c) * 16777619;
			return h;
		}

		// A state already playing is left where it is.
		public void CrossFade(string name, float duration)
		{
			if (name == state) return;
			state = name;
			time = 0;
			fade = duration;
			matchFrom = null;
		}

		public void Play(string name) { CrossFade(name, 0); }
		public bool IsInTransition(int layer) { return fade > 0; }

		public void SetBool(string name, bool value)
		{
			string driven;
			if (!runtimeAnimatorController.bools.TryGetValue(name, out driven)) return;
			if (value) Play(driven);
			else if (state == driven) Play(runtimeAnimatorController.defaultState);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			AnimationClip clip = Clip;
			return new AnimatorStateInfo { nameHash = StringToHash("Base." + state), normalizedTime = clip == null ? 0 : time / clip.length };
		}

		// Moves the body onto the target between the two normalized times of this state.
		public void MatchTarget(Vector3 position, Quaternion rotation, AvatarTarget target, MatchTargetWeightMask mask, float start, float end)
		{
			if (matchFrom.HasValue) return;
			matchFrom = transform.position;
			matchTo = position;
			matchStart = start;
			matchEnd = end;
		}

		// Advances the state and sends each event passed; a looping clip wraps, any other goes
		// back to the default state when it ends.
		internal void Advance(float dt)
		{
			AnimationClip clip = Clip;
			fade -= dt;
			if (clip == null) return;
			float from = time;
			time += dt;
			if (!Fire(clip, from, time)) return;
			if (matchFrom.HasValue && time / clip.length >= matchStart)
				transform.position = Vector3.Lerp(matchFrom.Value, matchTo, (time / clip.length - matchStart) / (matchEnd - matchStart));
			if (time < clip.length) return;
			if (!clip.looping)
				Play(runtimeAnimatorController.defaultState);
			else Fire(clip, 0, time -= clip.length);
		}

		bool Fire(AnimationClip clip, float from, float to)
		{
			foreach (AnimationEvent e in clip.events.ToArray())
				if (e.time >= from && e.time < to && Clip == clip)
					gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.RequireReceiver);
			return Clip == clip;
		}
	}

	// Walks straight toward its destination at speed, facing its way, and stops moving once
	// within stoppingDistance.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance, remainingDistance;
		public bool hasPath;
		[NonSerialized] Vector3 destination;
		[NonSerialized] bool stopped;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			Advance(0);
			return true;
		}

		public void Stop() { stopped = true; }
		public void Resume() { stopped = false; }
		public void ResetPath() { hasPath = false; }

		internal void Advance(float dt)
		{
			if (!hasPath) return;
			Vector3 way = destination - transform.position;
			way.y = 0;
			if (!stopped && way.magnitude > stoppingDistance && dt > 0)
			{
				float step = Math.Min(speed * dt, way.magnitude);
				transform.rotation = Quaternion.LookRotation(way);
				transform.position += way.normalized * step;
				way -= way.normalized * step;
			}
			remainingDistance = way.magnitude;
		}
	}
}
