/*
 * Keeps a singleton stack of named HUD states and forwards the wrapped ListenerStack's change
 * notifications, which HUDHierarchyUtility and HUDViewController handle as Push, Pop or Remove
 * with an index. CurrentState is the top of the stack. State is a closed set of named instances
 * whose names also serve as animator state and trigger names.
 */
using System.Collections.Generic;
using System.Reflection;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class HUDStack : Singleton<HUDStack>
    {
        private ListenerStack<State> _stack = new ListenerStack<State>();

        /// <summary>
        /// Exposes the wrapped stack's delegate directly, so a subscriber's += reads it through get
        /// and writes the combined delegate back through set; assigning with = would drop every
        /// other subscriber.
        /// </summary>
        public System.Action<ListenerStackActionType, int> OnStackChanged
        {
            get { return _stack.OnStackChanged; }
            set { _stack.OnStackChanged = value; }
        }

        public List<State> StateList
        {
            get { return _stack.ItemList; }
        }

        public State CurrentState
        {
            get { return _stack.Peek(); }
        }

        /// <summary>
        /// Ignores the level index and empties the stack, which then stays empty until Initialize
        /// is called again.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            Reset();
        }

        public void Initialize(params State[] items)
        {
            _stack.Initialize(items);
        }

        public void Reset()
        {
            _stack.Clear();
        }

        public void Push(State item)
        {
            _stack.Push(item);
            RefreshEditor();
        }

        public State Pop()
        {
            var ret = _stack.Pop();
            RefreshEditor();

            return ret;
        }

        public State Remove(State item)
        {
            var ret = _stack.Remove(item);
            RefreshEditor();

            return ret;
        }

        private void RefreshEditor()
        {
        }

        // We could store this in some other file, similar to CalendarView,
        // but having it in the state just saves us an extra import
        public class State
        {
            // Define more states here
            public static readonly State Idle = new State("Idle");
            public static readonly State Currency = new State("Currency");
            public static readonly State Neighbor = new State("Neighbor");
            public static readonly State Social = new State("Social");
            public static readonly State Hidden = new State("Hidden");
            public static readonly State CoinsExp = new State("CoinsExp");
            public static readonly State Edit = new State("Edit");
            public static readonly State XPCurrency = new State("XPCurrency");

            private static List<State> _allStates = null;

            /// <summary>
            /// Built once on first access by reflecting over State's public static fields of type
            /// State, then cached, so every caller gets the same list instance. The static fields
            /// are set before this getter can run, so no entry is null.
            /// </summary>
            public static List<State> AllStates
            {
                get
                {
                    if (_allStates == null)
                    {
                        _allStates = new List<State>();
                        var fields = typeof(State).GetFields(BindingFlags.Static | BindingFlags.Public);
                        foreach (var field in fields)
                        {
                            if (field.FieldType == typeof(State))
                            {
                                var state = (State)field.GetValue(null);
                                _allStates.Add(state);
                            }
                        }
                    }

                    return _allStates;
                }
            }

            readonly string _name;

            /// <summary>
            /// Private, so the static fields are the only State instances and reference comparison,
            /// as in InIdleState, identifies a state.
            /// </summary>
            private State(string name)
            {
                _name = name;
            }

            public override string ToString()
            {
                return _name;
            }
        }
    }
}
