// Stand-in for Steamworks.NET Callback<T> and CallResult<T>: callbacks and call results are queued and handed out by SteamAPI.RunCallbacks().
using System;
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>Queue of posted callbacks and pending call results; drained by SteamAPI.RunCallbacks().</summary>
	internal static class CallbackDispatcher
	{
		private struct Posted { public Type type; public object value; }
		private struct Completed { public object value; public bool ioFailure; }

		private static readonly List<Posted> _posted = new List<Posted>();
		private static readonly Dictionary<ulong, Completed> _completed = new Dictionary<ulong, Completed>();
		private static readonly Dictionary<Type, List<Callback>> _registered = new Dictionary<Type, List<Callback>>();
		private static readonly List<CallResult> _callResults = new List<CallResult>();
		private static ulong _nextCall = 1;

		internal static void Reset()
		{
			_posted.Clear();
			_completed.Clear();
			_registered.Clear();
			_callResults.Clear();
			_nextCall = 1;
		}

		/// <summary>Queues a callback of type T for every registered Callback&lt;T&gt;.</summary>
		internal static void Post<T>(T value)
		{
			_posted.Add(new Posted { type = typeof(T), value = value });
		}

		/// <summary>Makes a new call handle whose result (of type T) is ready on the next RunCallbacks.</summary>
		internal static SteamAPICall_t Complete<T>(T result, bool ioFailure = false)
		{
			SteamAPICall_t handle = new SteamAPICall_t(_nextCall++);
			_completed[handle.m_SteamAPICall] = new Completed { value = result, ioFailure = ioFailure };
			return handle;
		}

		internal static void Register(Type type, Callback callback)
		{
			List<Callback> list;
			if (!_registered.TryGetValue(type, out list))
			{
				list = new List<Callback>();
				_registered[type] = list;
			}
			if (!list.Contains(callback)) list.Add(callback);
		}

		internal static void Unregister(Type type, Callback callback)
		{
			List<Callback> list;
			if (_registered.TryGetValue(type, out list)) list.Remove(callback);
		}

		internal static void Track(CallResult callResult)
		{
			if (!_callResults.Contains(callResult)) _callResults.Add(callResult);
		}

		internal static void Untrack(CallResult callResult)
		{
			_callResults.Remove(callResult);
		}

		internal static void Run()
		{
			if (_posted.Count > 0)
			{
				Posted[] posted = _posted.ToArray();
				_posted.Clear();
				foreach (Posted p in posted)
				{
					List<Callback> list;
					if (!_registered.TryGetValue(p.type, out list) || list.Count == 0) continue;
					foreach (Callback callback in list.ToArray())
					{
						if (list.Contains(callback)) callback.Dispatch(p.value);
					}
				}
			}

			if (_callResults.Count > 0 && _completed.Count > 0)
			{
				foreach (CallResult callResult in _callResults.ToArray())
				{
					ulong handle = callResult.Handle.m_SteamAPICall;
					Completed done;
					if (handle == 0 || !_completed.TryGetValue(handle, out done)) continue;
					_completed.Remove(handle);
					callResult.Deliver(done.value, done.ioFailure);
				}
			}
		}
	}

	public abstract class Callback
	{
		internal abstract void Dispatch(object value);
	}

	public sealed class Callback<T> : Callback, IDisposable
	{
		public delegate void DispatchDelegate(T param);

		private event DispatchDelegate m_Func;
		private bool m_bGameServer;
		private bool m_bIsRegistered;

		public static Callback<T> Create(DispatchDelegate func)
		{
			return new Callback<T>(func, bGameServer: false);
		}

		public Callback(DispatchDelegate func, bool bGameServer = false)
		{
			m_bGameServer = bGameServer;
			Register(func);
		}

		public void Register(DispatchDelegate func)
		{
			if (func == null) throw new Exception("Callback function must not be null.");
			if (m_bIsRegistered) Unregister();
			m_Func = func;
			CallbackDispatcher.Register(typeof(T), this);
			m_bIsRegistered = true;
		}

		public void Unregister()
		{
			CallbackDispatcher.Unregister(typeof(T), this);
			m_bIsRegistered = false;
		}

		public void Dispose()
		{
			Unregister();
		}

		internal override void Dispatch(object value)
		{
			DispatchDelegate func = m_Func;
			if (func != null && value is T) func((T)value);
		}
	}

	public abstract class CallResult
	{
		internal abstract SteamAPICall_t Handle { get; }
		internal abstract void Deliver(object value, bool ioFailure);
	}

	public sealed class CallResult<T> : CallResult, IDisposable
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private event APIDispatchDelegate m_Func;
		private SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T>(func);
		}

		public CallResult(APIDispatchDelegate func = null)
		{
			m_Func = func;
		}

		internal override SteamAPICall_t Handle { get { return m_hAPICall; } }

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) m_Func = func;
			if (m_Func == null) throw new Exception("CallResult function was null, you must either set it in the CallResult Constructor or via Set()");
			m_hAPICall = hAPICall;
			if (hAPICall != SteamAPICall_t.Invalid) CallbackDispatcher.Track(this);
		}

		public bool IsActive()
		{
			return m_hAPICall != SteamAPICall_t.Invalid;
		}

		public void Cancel()
		{
			m_hAPICall = SteamAPICall_t.Invalid;
			CallbackDispatcher.Untrack(this);
		}

		public void Dispose()
		{
			Cancel();
		}

		internal override void Deliver(object value, bool ioFailure)
		{
			m_hAPICall = SteamAPICall_t.Invalid;
			CallbackDispatcher.Untrack(this);
			APIDispatchDelegate func = m_Func;
			if (func == null) return;
			if (value is T) func((T)value, ioFailure);
			else func(default(T), true);
		}
	}
}
