/*
 * Works as a type-keyed publish/subscribe hub: listeners register a delegate for one GameEvent
 * subclass, and Raise calls every delegate registered for the event's exact runtime type. Each
 * typed delegate is wrapped in an untyped one, and the wrapper is remembered so it can be removed
 * later.
 */
using System.Collections.Generic;
using System;

public class GameEvent
{

}

public class EventManager {

    private delegate void EventDelegate(GameEvent e);
    public delegate void EventDelegate<T>(T e) where T : GameEvent;

    
	private static EventManager instance = null;

	public static EventManager Instance {
		get {
			if(instance == null)
				instance = new EventManager();
			return instance;
		}
	}
	
	private Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate> ();
	/// <summary>
	/// Maps the caller's delegate to its wrapper, which lets AddListener ignore a repeat and
	/// RemoveListener find the wrapper.
	/// </summary>
	private Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate> ();
	
	public void AddListener<T> (EventDelegate<T> del) where T : GameEvent {
		if (delegateLookup.ContainsKey (del))
			return;
		
		EventDelegate internalDelegate = (e) => del ((T) e);

        delegateLookup[del] = internalDelegate;
		
		EventDelegate tempDel;
		if (delegates.TryGetValue (typeof(T), out tempDel)) {
			delegates [typeof(T)] = tempDel += internalDelegate;
		} else {
			delegates [typeof(T)] = internalDelegate;
		}
	}
	
	public void RemoveListener<T> (EventDelegate<T> del) where T : GameEvent {
		EventDelegate internalDelegate;
		if (delegateLookup.TryGetValue (del, out internalDelegate)) {
			EventDelegate tempDel;
			if (delegates.TryGetValue (typeof(T), out tempDel))
			{
				tempDel -= internalDelegate;
				if (tempDel == null)
				{
					delegates.Remove (typeof(T));
				}
				else
				{
					delegates[typeof(T)] = tempDel;
				}
			}

            delegateLookup.Remove(del);
		}
	}
	
	public void Raise (GameEvent e) {
		EventDelegate del;
		// Exact-type match: a listener added for a base class such as SoundEvent never receives a
		// Stop.
		if (delegates.TryGetValue (e.GetType (), out del)) {
			del (e);
		}
	}
}
