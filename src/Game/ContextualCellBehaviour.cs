using UnityEngine;
using System;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.InputHandling;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// Attaches to a cell behaviour to illicit additional behaviour from that cell. Think of it
    /// as a way to append behaviour.
    /// </summary>
    /// <remarks>
    /// As a temporary example, this class is used to attach behaviour that quickly shows
    /// a tray, presumably for the purpose of promoting a product. See ShowTrayOnSelect.cs
    /// for more information.
    /// </remarks>
    public class ContextualCellBehaviour : MonoBehaviour, ISelectionSubscriber
    {
        // This class is used instead of the CellBehaviour class so that we can I. not enforce
        // other componenets to derive from a specific type, and II. not expose public
        // properties and methods of that base class without explicit interface reimplementations.
        // The caveat to using another object besides the base class is that it means we fire
        // our view showing logic before the behaviour from the target cell, so similar areas such
        // as pulse effects and such, will run after our logic. Not sure of the proper way to handle
        // this now, other than just deal with it being ordered that way.
        MonoBehaviour _cellBehaviour;
        Type          _viewControllerType;
        IContextualCellViewController _contextualCellViewController;


        #region MonoBehaviour methods
        /// <summary>
        /// Both fields are filled by AddContextualCellBehaviour right after AddComponent.
        /// </summary>
        void Awake()
        {
            _cellBehaviour = null;
            _contextualCellViewController = null;
        }

        /// <summary>
        /// If the cell is already selected when this is added, no selection callback will come, so
        /// the view is shown now.
        /// </summary>
        void Start()
        {
            if (SelectionManager.Instance.IsSelected(gameObject))
            {
                PresentContextualCellView();
            }
        }

        void OnDestroy()
        {
            DismissContextualCellView();
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Attaches a <see cref="ContextualCellBehaviour"/> with the target <param name="cellBehaviour"/>
        /// and capable of instantiating the generic type <typeparamref name="TContextualCellViewController"/>.
        /// </summary>
        /// <remarks>
        /// <typeparamref name="TContextualCellViewController"/> should be of type <see cref="IContextualCellViewController"/>.
        /// </remarks>
        public static void AddContextualCellBehaviour<TContextualCellViewController>(MonoBehaviour cellBehaviour) where TContextualCellViewController : IContextualCellViewController
        {
            // Each call adds a new component. Removal destroys every one bound to the same view
            // type.
            var contextualBehaviour = cellBehaviour.gameObject.AddComponent<ContextualCellBehaviour>();
            contextualBehaviour._cellBehaviour     = cellBehaviour;
            contextualBehaviour._viewControllerType = typeof(TContextualCellViewController);
        }

        /// <summary>
        /// Removes a <see cref="ContextualCellBehaviour"/> to the target <param name="cellBehaviour"/>
        /// that is capable of instantiating the generic type <typeparamref name="TContextualCellViewController"/>.
        /// </summary>
        /// <remarks>
        /// <typeparamref name="TContextualCellViewController"/> should be of type <see cref="IContextualCellViewController"/>.
        /// </remarks>
        public static void RemoveContextualCellBehaviour<TContextualCellViewController>(MonoBehaviour cellBehaviour) where TContextualCellViewController : IContextualCellViewController
        {
            // This matches on the view type only, so all behaviours for that type on the object
            // are removed.
            var contextualCellBehaviours = cellBehaviour.gameObject.GetComponents(typeof(ContextualCellBehaviour));
            
            foreach (var contextualCellBehaviourComponent in contextualCellBehaviours)
            {
                var contextualCellBehaviour = (ContextualCellBehaviour) contextualCellBehaviourComponent;
                if (contextualCellBehaviour._viewControllerType == typeof(TContextualCellViewController))
                {
                    Destroy(contextualCellBehaviour);
                }
            }
        }
        #endregion

        #region ISelectionSubscriber
        public void OnManagedSelection()
        {
            PresentContextualCellView();
        }

        public void OnManagedDeselection()
        {
            DismissContextualCellView();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Checks whether contextual behavior is active and dispalying a view. This method
        /// requires that an instance of contextual behavior to be present on a given GameObject.
        /// </summary>
        /// <returns>
        /// True if behaviour is active. Otherwise, False.
        /// </returns>
        public bool IsActive()
        {
            return base.enabled;
        }

        void PresentContextualCellView()
        {
            // Any existing view is dismissed first so that only one is shown at a time.
            DismissContextualCellView();

            // The view type must have a public parameterless constructor and implement
            // IContextualCellViewController.
            _contextualCellViewController = (IContextualCellViewController)Activator.CreateInstance(_viewControllerType);
            _contextualCellViewController.Configure(_cellBehaviour);
            _contextualCellViewController.Present();
        }

        void DismissContextualCellView()
        {
            if (_contextualCellViewController != null)
            {
                _contextualCellViewController.Dismiss();
                _contextualCellViewController = null;
            }
        }
        #endregion
    }
}
