/*
 * Runs a caller-driven state machine keyed by T. Add registers start, update and complete
 * callbacks for a state, and any omitted one becomes a no-op. A switch calls the old state's
 * complete callback at once and records the new state. It then runs the new state's start callback
 * through a UniRx timer after the wait. The owner must call Update every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class StateMachine<T> where T : struct
{
  public T crntState;
  StateBehaviour crntSB;
  IDisposable stateTimer;
  readonly Dictionary<T, StateBehaviour> stateTable = new Dictionary<T, StateBehaviour>();

  private class StateBehaviour
  {
    readonly Action startAct;
    readonly Action updateAct;
    readonly Action completeAct;

    public StateBehaviour(Action start = null, Action update = null, Action complete = null)
    {
      startAct = start ?? (() =>{});
      updateAct = update ?? (() =>{});
      completeAct = complete ?? (() =>{});
    }

    public void Start()
    {
      startAct.Invoke();
    }

    public void Update()
    {
      updateAct.Invoke();
    }

    public void Complete()
    {
      completeAct.Invoke();
    }
  }
  public void Add(T key, Action start = null, Action update = null, Action complete = null)
  {
    // Adding a key that is already registered throws ArgumentException.
    stateTable.Add(key, new StateBehaviour(start, update, complete));
  }

  /// <summary>
  /// A request for the current state is ignored once a state has been set. A nonzero delay
  /// replaces any pending delayed change; zero switches at once.
  /// </summary>
  public void SetState(T key, float delay = 0f, float wait = 0f)
  {
    // crntSB is null before the first switch, so the first state can be set even when it equals
    // default(T).
    if(crntSB != null && EqualityComparer<T>.Default.Equals(crntState, key))
    {
      Debug.Log("same state : " + key);
      return;
    }
    if(delay == 0f)
    {
      SetStateAndWait(key, wait);
      return;
    }

    if( stateTimer != null ) { stateTimer.Dispose(); }
		stateTimer=Observable.Timer(TimeSpan.FromSeconds(delay)).Subscribe(d=>{
			SetStateAndWait(key, wait);
		});
  }
  private void SetStateAndWait(T key, float wait)
  {
    // Checked again because a delayed request can fire after the state has already changed.
    if(crntSB != null && EqualityComparer<T>.Default.Equals(crntState, key))
    {
      Debug.Log("same state : " + key);
      return;
    }
    if(crntSB != null)
    {
      crntSB.Complete();
    }
    // A key never passed to Add throws KeyNotFoundException. newSB pins this behaviour for the
    // timer callback even if crntSB changes first.
    StateBehaviour newSB = crntSB = stateTable[key];
    crntState = key;

    // Update already calls the new state's update callback during this wait, before its start
    // callback has run.
    Observable.Timer(TimeSpan.FromSeconds(wait)).Subscribe(w=>{
			newSB.Start();
		});
  }

  public void CheckAndSetState(T crnt, T next, float delay = 0f)
  {
    if( ! EqualityComparer<T>.Default.Equals(crnt, crntState) )
    {
      return;
    }
    SetState(next, delay);
  }

  public T GetState()
  {
    return crntState;
  }

  public void Update()
  {
    if(crntSB == null)
      return;
    crntSB.Update();
  }

  public void Clear()
  {
    stateTable.Clear();
    crntSB = null;
  }
}
