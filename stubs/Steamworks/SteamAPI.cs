// Stand-in for Steamworks.NET's SteamAPI, SteamClient, Callback<T> and CallResult<T>: start-up answers and the dispatch of callbacks and call results.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamAPI
	{
		static ulong lastCall;
		static List<Action> pending = new List<Action>();
		static readonly List<object> callbacks = new List<object>();
		static readonly Dictionary<ulong, object> callResults = new Dictionary<ulong, object>();
		static readonly Dictionary<ulong, bool> completed = new Dictionary<ulong, bool>();

		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			return false;
		}

		public static bool InitSafe()
		{
			return true;
		}

		// Runs what was posted before this call; anything posted while it runs waits for the next one.
		public static void RunCallbacks()
		{
			List<Action> due = pending;
			pending = new List<Action>();
			foreach (Action action in due)
			{
				action();
			}
		}

		public static void Shutdown()
		{
			pending.Clear();
			callbacks.Clear();
			callResults.Clear();
		}

		// Stand-in only: clears every piece of stand-in state, ownership included, for the next test.
		public static void StandInReset()
		{
			Shutdown();
			completed.Clear();
			lastCall = 0;
			SteamApps.StandInOwned = false;
			SteamApps.StandInInstalledDlc.Clear();
			SteamUtils.StandInEnteredText = null;
			SteamUtils.Reset();
			SteamFriends.Reset();
			SteamUserStats.Reset();
		}

		// Stand-in only: queues a callback (e.g. GameOverlayActivated_t, DlcInstalled_t) for the next RunCallbacks.
		public static void StandInPost<T>(T callback)
		{
			Post(callback, null);
		}

		internal static void Post<T>(T callback, Action before)
		{
			pending.Add(() =>
			{
				if (before != null)
				{
					before();
				}
				foreach (object registered in callbacks.ToArray())
				{
					Callback<T> target = registered as Callback<T>;
					if (target != null)
					{
						target.Dispatch(callback);
					}
				}
			});
		}

		internal static SteamAPICall_t Call<T>(T result, bool ioFailure)
		{
			ulong handle = ++lastCall;
			// Steam reports the call completed as soon as its result is in; the call result is
			// dispatched on the RunCallbacks after that.
			pending.Add(() =>
			{
				completed[handle] = ioFailure;
				pending.Add(() =>
				{
					object target;
					if (callResults.TryGetValue(handle, out target))
					{
						callResults.Remove(handle);
						CallResult<T> callResult = target as CallResult<T>;
						if (callResult != null)
						{
							callResult.Dispatch(result, ioFailure);
						}
					}
				});
			});
			return new SteamAPICall_t(handle);
		}

		internal static bool IsCompleted(ulong handle, out bool ioFailure)
		{
			return completed.TryGetValue(handle, out ioFailure);
		}

		internal static void Register(object callback)
		{
			callbacks.Add(callback);
		}

		internal static void Watch(ulong handle, object callResult)
		{
			callResults[handle] = callResult;
		}
	}

	public static class SteamClient
	{
		// The stand-in has no warnings to give, so the hook is never called.
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t function)
		{
		}
	}

	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		readonly DispatchDelegate func;

		Callback(DispatchDelegate func)
		{
			this.func = func;
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T>(func);
			SteamAPI.Register(callback);
			return callback;
		}

		internal void Dispatch(T param)
		{
			func(param);
		}
	}

	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		readonly APIDispatchDelegate func;

		CallResult(APIDispatchDelegate func)
		{
			this.func = func;
		}

		public static CallResult<T> Create(APIDispatchDelegate func)
		{
			return new CallResult<T>(func);
		}

		bool active;

		public void Set(SteamAPICall_t hAPICall)
		{
			active = true;
			SteamAPI.Watch(hAPICall.m_SteamAPICall, this);
		}

		// True from Set until the result has been dispatched.
		public bool IsActive()
		{
			return active;
		}

		internal void Dispatch(T param, bool ioFailure)
		{
			active = false;
			func(param, ioFailure);
		}
	}
}
