/*
 * Acts as a wall decoration. It hides the wall's mesh while attached and shows it again when
 * detached. Entry and exit waypoints are created if none were assigned, and a CustomerSpawnPoint
 * is placed at the entry. Each NPC reaching either waypoint toggles its membership in
 * npcsGoingThrough, and the resulting count is written to the animator's integer parameter. NPCs
 * whose game objects are destroyed are dropped through the static NPC.GameObjectDestroyedEvent.
 */
namespace Belsavel.Game
{
    using System;
    using System.Collections.Generic;
    using Belsavel.CellBoard;
    using Belsavel.CellBoard.NPCs;
    using Belsavel.Core;
    using UnityEngine;

    public class Door : MonoBehaviour, IWallDecoration
    {
        private const string ANIMATOR_CONTROLLER_NAME = "DoorController";
        /// <summary>
        /// Must match the integer parameter in the door's animator controller.
        /// </summary>
        private string kDoorUsingNpcParameterName = "NPCsGoingThroughCount";
        public NPCWaypoint entryPoint;
        public NPCWaypoint exitPoint;
        protected Animator _animator;
        /// <summary>
        /// Created in Awake; RemoveNpc and OnDestroy check for null in case Awake did not get that
        /// far.
        /// </summary>
        private HashSet<NPC> npcsGoingThrough;

        protected string AnimatorControllerName
        {
            get { return ANIMATOR_CONTROLLER_NAME; }
        }

        private void Awake()
        {
            SetupWaypoints();
            SetupStateMachine();
            npcsGoingThrough = new HashSet<NPC>();
            NPC.GameObjectDestroyedEvent += RemoveNpc;
        }

        private void OnDestroy()
        {
            CleanupStateMachine();

            if (npcsGoingThrough != null)
            {
                // Unsubscribes only when the set exists, since the subscription comes after the
                // set is created.
                NPC.GameObjectDestroyedEvent -= RemoveNpc;
            }
        }

        public void OnParentDecoration(WallBlock wall)
        {
            MeshRenderer wallRenderer = wall.GetComponent<MeshRenderer>();
            if (wallRenderer != null)
            {
                wallRenderer.enabled = false;
            }
        }

        public void OnDeparentDecoration(WallBlock oldWall)
        {
            MeshRenderer wallRenderer = oldWall.GetComponent<MeshRenderer>();
            if (wallRenderer != null)
            {
                wallRenderer.enabled = true;
            }
        }

        private void SetupWaypoints()
        {
            if (entryPoint == null)
            {
                entryPoint = NPCWaypoint.MakeWaypointOfType(NPCWaypointType.DoorEntry, "Door Entry Waypoint", transform);
                // The entry sits 0.7 behind the door facing forward; the exit sits 0.5 in front
                // turned 180 degrees.
                entryPoint.transform.localPosition = Vector3.forward * -.7f;
                entryPoint.transform.localRotation = Quaternion.Euler(Vector3.up * 0f);
            }

            if (exitPoint == null)
            {
                exitPoint = NPCWaypoint.MakeWaypointOfType(NPCWaypointType.DoorExit, "Door Exit Waypoint", transform);
                exitPoint.transform.localPosition = Vector3.forward * .5f;
                exitPoint.transform.localRotation = Quaternion.Euler(Vector3.up * 180f);
            }

            entryPoint.OnNPCArrivedToWaypoint += HandleOnNPCArrivedToEntry;
            exitPoint.OnNPCArrivedToWaypoint += HandleOnNPCArrivedToExit;

            PrefabLoader loader = gameObject.AddComponent<PrefabLoader>();
            // The spawn point is placed at the entry waypoint's world position, and the loader
            // removes itself once the callback runs.
            loader.InstantiateObject("CustomerSpawnPoint",
                                     (obj) => {
                gameObject.RemoveComponent<PrefabLoader>();
                obj.transform.position = entryPoint.transform.position;
            });
        }

        // sub-classes should override this!
        protected virtual void SetupStateMachine()
        {
            _animator = gameObject.GetOrAddComponent<Animator>();
        }

        private void CleanupStateMachine()
        {
            gameObject.RemoveComponent<Animator>();
        }

        private void HandleOnNPCArrivedToEntry(NPCWaypoint waypoint, NPC npc)
        {
            HandleNPC(npc);
        }

        private void HandleOnNPCArrivedToExit(NPCWaypoint waypoint, NPC npc)
        {
            HandleNPC(npc);
        }

        private void HandleNPC(NPC npc)
        {
            // Toggle logic: an NPC reaching the entry is added (count 1), and the same NPC
            // reaching the exit is removed (count 0).
            if (!npcsGoingThrough.Remove(npc))
            {
                if (exitPoint.IsInsideCell())
                {
                    // this npc is exiting door, but it isn't 'npcsGoingThrough', i.e. this npc entered the door some flicking way, just ignore it
                    return;
                }

                // if we didn't remove it, then we need to add it
                npcsGoingThrough.Add(npc);
            }

            // The animator sees the updated count after every arrival that changes or confirms
            // membership.
            _animator.SetInteger(kDoorUsingNpcParameterName, npcsGoingThrough.Count);
        }

        private void RemoveNpc(NPC npc)
        {
            if (npcsGoingThrough == null)
            {
                return;
            }

            // The count is rewritten even when the NPC was not in the set.
            npcsGoingThrough.Remove(npc);
            _animator.SetInteger(kDoorUsingNpcParameterName, npcsGoingThrough.Count);
        }
    }
}
