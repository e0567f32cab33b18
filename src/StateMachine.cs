using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An event that the current state receives through SendEvent.
/// </summary>
public interface IStateMachineEvent
{
}

/// <summary>
/// Runs one current state at a time for the MonoBehaviour it is given. The values of a Transit
/// overload are in Params while the entered state runs OnEnter, and until the next Transit.
/// </summary>
public class StateMachine : IStateMachine
{
    private readonly MonoBehaviour behaviour;
    private readonly List<IStateMachineState> states = new List<IStateMachineState>();
    private IStateMachineState current;

    public StateMachine(MonoBehaviour behaviour)
    {
        this.behaviour = behaviour;
    }

    public MonoBehaviour Behaviour { get { return behaviour; } }

    public bool IsStarted { get { return current != null; } }

    public object[] Params { get; private set; }

    public void AddStates(IStateMachineState[] states)
    {
        foreach (var state in states)
            AddState(state);
    }

    public void AddState(IStateMachineState state)
    {
        state.StateMachine = this;
        states.Add(state);
    }

    public void Transit<T>() where T : IStateMachineState { Transit(typeof(T)); }

    public void Transit<T, P1>(P1 p1) where T : IStateMachineState { Transit(typeof(T), p1); }

    public void Transit<T, P1, P2>(P1 p1, P2 p2) where T : IStateMachineState { Transit(typeof(T), p1, p2); }

    public void Transit<T, P1, P2, P3>(P1 p1, P2 p2, P3 p3) where T : IStateMachineState { Transit(typeof(T), p1, p2, p3); }

    public void Transit<T, P1, P2, P3, P4>(P1 p1, P2 p2, P3 p3, P4 p4) where T : IStateMachineState { Transit(typeof(T), p1, p2, p3, p4); }

    private void Transit(Type type, params object[] values)
    {
        var next = states.Find(s => s.GetType() == type);
        Terminate();
        Params = values;
        current = next;
        current.OnEnter();
    }

    public void Execute()
    {
        if (current != null)
            current.Update();
    }

    public void Terminate()
    {
        if (current != null)
            current.OnExit();
        current = null;
    }

    public void SendEvent(IStateMachineEvent evt)
    {
        if (current != null)
            current.OnEvent(evt);
    }
}
