/*
 * Contracts for a state machine tied to a MonoBehaviour and for its states. States are registered
 * with AddState or AddStates and selected by type through Transit, which can pass up to four
 * arguments. Each state holds a StateMachine reference and exposes OnEnter, Update, OnExit and
 * OnEvent hooks, and events are delivered through SendEvent.
 */
using UnityEngine;

public interface IStateMachine
{
    MonoBehaviour Behaviour
    {
        get;
    }

    bool IsStarted
    {
        get;
    }

    void AddStates(IStateMachineState[] states);

    void AddState(IStateMachineState state);

    void Transit<T>() where T : IStateMachineState;

    void Transit<T, P1>(P1 p1) where T : IStateMachineState;

    void Transit<T, P1, P2>(P1 p1, P2 p2) where T : IStateMachineState;

    void Transit<T, P1, P2, P3>(P1 p1, P2 p2, P3 p3) where T : IStateMachineState;

    void Transit<T, P1, P2, P3, P4>(P1 p1, P2 p2, P3 p3, P4 p4) where T : IStateMachineState;

    void Execute();

    void Terminate();

    void SendEvent(IStateMachineEvent evt);
}

public interface IStateMachineState
{
    StateMachine StateMachine
    {
        get;
        set;
    }

    void OnEnter();

    void Update();

    void OnExit();

    void OnEvent(IStateMachineEvent evt);
}
