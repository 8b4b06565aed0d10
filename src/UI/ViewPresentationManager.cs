/*
 * Runs view presentation actions one at a time. Immediate requests go on a stack and run ahead of
 * Background requests, which wait in a list sorted by priority. ProcessNext, started on enable and
 * after every Push or Pop, waits for the end of the frame and starts the action on top of the
 * stack, moving the front of the list there when the stack is empty. That action stays on top
 * until Pop removes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    public class PresentViewAction : DelayedAction, IComparable<PresentViewAction>
    {
        public PresentViewAction(Action action, float delay = 0f)
            : base(action, delay) { }

        public int Priority
        {
            // Priority comes from the class of the object the delegate is bound to. The action
            // must therefore target an instance method, since a static method has a null Target.
            get { return ViewTypePriority.GetPriority(Action.Target.GetType()); }
        }

        public virtual int CompareTo(PresentViewAction other) {
            return Priority.CompareTo(other.Priority);
        }
    }

    public class ViewPresentationManager : Singleton<ViewPresentationManager>
    {
        Stack<PresentViewAction> _stack = new Stack<PresentViewAction>();
        List<PresentViewAction> _queue = new List<PresentViewAction>();

        #region MonoBehaviour Events
        void OnEnable()
        {
            StartCoroutine(ProcessNext());
        }

        void OnLevelWasLoaded(int level)
        {
            _stack.Clear();
            _queue.Clear();
        }

        protected override void OnDestroy()
        {
            _stack.Clear();
            _queue.Clear();

            base.OnDestroy();
        }
        #endregion

        public void Push(Action action, ViewPresentation type, float delay = 0f)
        {
            PresentViewAction presentViewAction = new PresentViewAction(action, delay);
            Push(presentViewAction, type);
        }

        public void Push(PresentViewAction presentViewAction, ViewPresentation type)
        {
            switch (type) {
            case ViewPresentation.Immediate:
                _stack.Push(presentViewAction);
                break;
            case ViewPresentation.Background:
                _queue.Add(presentViewAction);
                // List.Sort orders by CompareTo, lowest Priority value first, and does not keep
                // insertion order among equal priorities.
                _queue.Sort();
                break;
            }
            StartCoroutine(ProcessNext());
        }

        public void Pop()
        {
            if (_stack.Count > 0) _stack.Pop();
            else if (_queue.Count > 0) _queue.RemoveAt(0);

            StartCoroutine(ProcessNext());
        }

        public bool IsPresenting()
        {
            return _stack.Count > 0 || _queue.Count > 0;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Stack:\n");
            var stackArray = _stack.ToArray();
            for (int i = 0; i < stackArray.Length; i++) {
                var action = stackArray[i];
                sb.Append("[" + i + "]: " + action.ToString() + "\n");
            }

            sb.Append("Queue:\n");
            for (int i = 0; i < _queue.Count; i++) {
                var action = _queue[i];
                sb.Append("[" + i + "]: " + action.ToString() + "\n");
            }
            return sb.ToString();
        }

        #region Private Methods
        IEnumerator ProcessNext()
        {
            yield return new WaitForEndOfFrame();

            PresentViewAction action = null;
            if (_stack.Count > 0) {
                action = _stack.Peek();
            } else if (_queue.Count > 0) {
                action = _queue.GetFirst();
                _queue.RemoveAt(0);
                _stack.Push(action);
            }

            // An Immediate push onto a running action starts the new one straight away. Once it is
            // popped, the older action is on top again, and WasStarted keeps it from being
            // restarted.
            if (action != null && !action.WasStarted)
            {
                StartCoroutine(action.ProcessAfterDelay());
            }
        }
        #endregion
    }
}
