/*
 * Stand-in for the Vuforia camera-tracking SDK, which these machines lack: a TrackableBehaviour
 * that keeps its registered handlers and, when the example playing the camera reports a status,
 * tells each of them the previous and the new one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NO_POSE,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        private Status status = Status.NO_POSE;

        public string TrackableName { get; set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            return handlers.Remove(handler);
        }

        /// <summary>
        /// The camera's report: sets the new status and tells every registered handler.
        /// </summary>
        public void ReportStatus(Status newStatus)
        {
            Status previousStatus = status;
            status = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
            {
                handler.OnTrackableStateChanged(previousStatus, newStatus);
            }
        }
    }
}
