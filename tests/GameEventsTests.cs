/*
 * Checks the GEMS event system, in which a GameEventHandler binds listener methods by name prefix
 * to its attempts, messages and activities. The prefixes used here are OnAttempt_, OnMessage_,
 * CanStart_, OnStart_ and OnFailStart_, and the tests fire those events and count what the
 * listeners saw. Make creates components that are woken at once. When it makes a handler, it first
 * clears GameEventHandler.Instance so the new handler takes that place, and listeners made
 * afterwards register with it. Other tests hold back waking with Engine.Building, so the order of
 * registering and enabling can be checked.
 */
using System;
using System.IO;
using GEMS;
using UnityEngine;
using Xunit;

/// <summary>The game events (GEMS), made and woken by the engine stand-in.</summary>
public class GameEventsTests
{
    /// <summary>Its OnAttempt_ methods have signatures that don't fit the handler's attempts.</summary>
    class WrongListener : GameEventListener
    {
        /// <summary>
        /// Counts any call that reaches either method; the test expects it to stay zero.
        /// </summary>
        public int Calls;
        /// <summary>
        /// Takes an int and returns bool, which doesn't match the StopInteraction attempt, so
        /// binding must skip it without throwing.
        /// </summary>
        bool OnAttempt_StopInteraction(int x) { Calls++; return false; }
        void OnAttempt_PlayInteraction() { Calls++; }
    }

    class Listener : GameEventListener
    {
        /// <summary>
        /// Arg starts at -1 so a test can tell that an attempt never reached the listener.
        /// </summary>
        public int Arg = -1, Pings, Starts, FailStarts;
        public bool Allow = true;
        bool OnAttempt_AddMission(int n) { Arg = n; return true; }
        void OnMessage_Ping() { Pings++; }
        /// <summary>
        /// Allow decides whether the Run activity may start; OnStart_Run and OnFailStart_Run count
        /// each outcome.
        /// </summary>
        bool CanStart_Run() { return Allow; }
        void OnStart_Run() { Starts++; }
        void OnFailStart_Run() { FailStarts++; }
    }

    class Handler : GameEventHandler
    {
        /// <summary>
        /// A handler subclass adds a message and an activity as public fields, which the tests fire
        /// through handler.Ping and handler.Run.
        /// </summary>
        public GameMessage Ping;
        public GameActivity Run;
    }

    /// <summary>Makes T on a new object, woken by the engine: a handler becomes GameEventHandler.Instance.</summary>
    static T Make<T>() where T : Component
    {
        // Clears the singleton so the new handler becomes Instance in place of an earlier test's
        // one.
        if (typeof(GameEventHandler).IsAssignableFrom(typeof(T))) GameEventHandler.Instance = null;
        return new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
    }

    [Fact]
    public void Handler_BindsManagerAttempts_RejectsWrongSignatures_UnregisterRemoves()
    {
        // Both singletons are cleared so the manager and handler made here are the ones that bind.
        Manager.SceneManager = null;
        GameEventHandler.Instance = null;
        GameObject handlerRoot, managerRoot, hint;
        GameEventHandler handler;
        Manager manager;
        using (Engine.Building())
        {
            handler = (handlerRoot = new GameObject("Handler")).AddComponent<GameEventHandler>();
            manager = (managerRoot = new GameObject("Manager")).AddComponent<Manager>();
            manager.Hint = hint = new GameObject("Hint");
            manager.current_level = "Menus";
        }
        // The handler is woken first, then the manager, whose attempts it is expected to bind.
        Engine.Activate(handlerRoot);
        Engine.Activate(managerRoot);

        // StopInteraction sets Interaccion to 1 and hides the hint; PlayInteraction reverses both.
        Assert.True(handler.StopInteraction.Try());
        Assert.Equal(1, PlayerPrefs.GetInt("Interaccion"));
        Assert.False(hint.activeSelf);
        Assert.True(handler.PlayInteraction.Try());
        Assert.Equal(0, PlayerPrefs.GetInt("Interaccion"));
        Assert.True(hint.activeSelf);

        // Standard error is captured while the wrong listener wakes and is restored in finally, so
        // the test can check that binding logged no exception.
        TextWriter stderr = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        WrongListener wrong;
        try { wrong = Make<WrongListener>(); }
        finally { Console.SetError(stderr); }
        Assert.DoesNotContain("Exception", log.ToString());
        // Both attempts still succeed through the manager, and the mismatched methods are never
        // called.
        Assert.True(handler.StopInteraction.Try());
        Assert.True(handler.PlayInteraction.Try());
        Assert.Equal(0, wrong.Calls);

        // After Unregister no one answers, so StopInteraction fails, and Interaccion and the hint
        // keep their last values.
        handler.Unregister(manager);
        Assert.False(handler.StopInteraction.Try());
        Assert.Equal(0, PlayerPrefs.GetInt("Interaccion"));
        Assert.True(hint.activeSelf);
    }

    [Fact]
    public void AttemptWithArgument_PassesItToListener()
    {
        GameEventHandler handler = Make<GameEventHandler>();
        Listener listener = Make<Listener>();
        // The argument 7 is passed through to OnAttempt_AddMission.
        Assert.True(handler.AddMission.Try(7));
        Assert.Equal(7, listener.Arg);
    }

    [Fact]
    public void Message_ReachesEveryListener()
    {
        Handler handler = Make<Handler>();
        Listener a = Make<Listener>(), b = Make<Listener>();
        // One Send reaches both listeners, once each.
        handler.Ping.Send();
        Assert.Equal(1, a.Pings);
        Assert.Equal(1, b.Pings);
    }

    [Fact]
    public void Activity_RefusedByCanStart_ThenStartsOnlyOnce()
    {
        Handler handler = Make<Handler>();
        Listener listener = Make<Listener>();
        listener.Allow = false;
        // With Allow false, TryStart fails and OnFailStart_Run runs. Once allowed it starts, and a
        // second TryStart on the running activity is refused without calling OnFailStart_Run
        // again.
        Assert.False(handler.Run.TryStart(true));
        Assert.Equal(1, listener.FailStarts);
        Assert.Equal(0, listener.Starts);

        listener.Allow = true;
        Assert.True(handler.Run.TryStart(true));
        Assert.False(handler.Run.TryStart(true));
        Assert.Equal(1, listener.Starts);
        Assert.Equal(1, listener.FailStarts);
    }

    [Fact]
    public void ListenerRegisteredBeforeOnEnable_IsBoundWhenEventsExist_HandlerReenabledKeepsThem()
    {
        GameObject root;
        Handler handler;
        Listener listener;
        using (Engine.Building())
        {
            handler = (root = new GameObject("Handler")).AddComponent<Handler>();
            listener = new GameObject("Listener").AddComponent<Listener>();
        }
        // Registering before the handler wakes must still bind the listener once activation makes
        // the events.
        handler.Register(listener);
        Engine.Activate(root);
        Assert.True(handler.AddMission.Try(5));
        Assert.Equal(5, listener.Arg);

        // Disabling and re-enabling the handler must keep the earlier listener and still accept a
        // new one, so both receive 6.
        handler.enabled = false;
        handler.enabled = true;
        Listener late = Make<Listener>();
        Assert.True(handler.AddMission.Try(6));
        Assert.Equal((6, 6), (listener.Arg, late.Arg));
    }

    [Fact]
    public void DisabledListener_IsUnregistered()
    {
        GameEventHandler handler = Make<GameEventHandler>();
        Listener listener = Make<Listener>();
        // Disabling the listener unregisters it, so the attempt has no answer, fails, and Arg
        // stays -1.
        listener.enabled = false;
        Assert.False(handler.AddMission.Try(3));
        Assert.Equal(-1, listener.Arg);
    }

    [Fact]
    public void CreateDataBaseEvent_FilesByType_DumpListsPrefixes()
    {
        GameEventHandler handler = Make<GameEventHandler>();
        // Each call adds one event to the list for its type: two messages, one activity and one
        // attempt, while float lands in valueEvents.
        EventsDataBase db = handler.mGameEventDataBase = ScriptableObject.CreateInstance<EventsDataBase>();
        handler.CreateDataBaseEvent(typeof(GameActivity));
        handler.CreateDataBaseEvent(typeof(GameMessage));
        handler.CreateDataBaseEvent(typeof(GameMessage));
        handler.CreateDataBaseEvent(typeof(GameAttempt));
        handler.CreateDataBaseEvent(typeof(float));
        Assert.Equal(new[] { 1, 2, 1, 1 },
            new[] { db.activityEvents.Count, db.messageEvents.Count, db.attemptEvents.Count, db.valueEvents.Count });

        // The dump must name every supported prefix followed by a comma and a space.
        string dump = handler.DumpEventHandlerList();
        Assert.All(handler.m_SupportedPrefixes, prefix => Assert.Contains(prefix + ", ", dump));
    }
}
