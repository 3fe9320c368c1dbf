// Stand-in for the Vuforia AR SDK (namespace Vuforia): the camera device, the object tracker, data sets
// read from their XML, and the trackable behaviours of their image targets. Written from the project's calls.
// Stand-in only: TrackableBehaviour.ReportCameraStatus(found), through which the host says what the camera sees.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO }

        static CameraDevice instance;
        static CameraDevice() { EngineLoop.Resetting += () => instance = null; }
        public static CameraDevice Instance { get { return instance ?? (instance = new CameraDevice()); } }

        bool initialised, active, torch;
        CameraDirection direction;
        FocusMode focusMode;

        void Log(string what)
        {
            Debug.Log("Vuforia CameraDevice " + what + ": initialised=" + initialised + " active=" + active +
                      " direction=" + direction + " focus=" + focusMode + " torch=" + torch);
        }

        public bool Init(CameraDirection cameraDirection)
        {
            if (initialised) { Log("Init(" + cameraDirection + ") refused, already initialised"); return false; }
            initialised = true;
            direction = cameraDirection;
            Log("Init");
            return true;
        }

        public bool Deinit()
        {
            if (!initialised) return false;
            initialised = active = torch = false;
            Log("Deinit");
            return true;
        }

        public bool Start()
        {
            if (!initialised) { Log("Start refused, not initialised"); return false; }
            if (!active) { active = true; Log("Start"); }
            return true;
        }

        public bool Stop()
        {
            if (!active) return false;
            active = torch = false;
            Log("Stop");
            return true;
        }

        public bool IsActive() { return active; }
        public CameraDirection GetCameraDirection() { return direction; }

        public bool SetFocusMode(FocusMode mode)
        {
            if (!initialised) { Log("SetFocusMode(" + mode + ") refused"); return false; }
            if (focusMode != mode) { focusMode = mode; Log("SetFocusMode"); }
            return true;
        }

        public bool SetFlashTorchMode(bool on)
        {
            if (!active) { Log("SetFlashTorchMode(" + on + ") refused, camera not active"); return false; }
            if (torch != on) { torch = on; Log("SetFlashTorchMode"); }
            return true;
        }
    }

    /// <summary>The AR camera. On Start the camera device and the object tracker start, then the started callbacks run.</summary>
    public class VuforiaBehaviour : MonoBehaviour
    {
        static VuforiaBehaviour() { EngineLoop.Resetting += () => Instance = null; }
        public static VuforiaBehaviour Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            if (GetComponent<ObjectTracker>() == null) gameObject.AddComponent<ObjectTracker>();
        }

        void Start()
        {
            CameraDevice cam = CameraDevice.Instance;
            if (!cam.IsActive())
            {
                cam.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
                cam.Start();
            }
            GetComponent<ObjectTracker>().Start();
            VuforiaARController.Instance.RaiseStarted();
        }

        void OnDestroy() { if (Instance == this) Instance = null; }
    }

    public class VuforiaARController
    {
        static VuforiaARController instance;
        static VuforiaARController() { EngineLoop.Resetting += () => instance = null; }
        public static VuforiaARController Instance { get { return instance ?? (instance = new VuforiaARController()); } }

        bool started;
        Action startedCallbacks;

        public void RegisterVuforiaStartedCallback(Action callback)
        {
            startedCallbacks += callback;
            if (started) callback();
        }

        internal void RaiseStarted()
        {
            started = true;
            Debug.Log("Vuforia started");
            if (startedCallbacks != null) startedCallbacks();
        }
    }

    public static class VuforiaRuntimeUtilities
    {
        /// <summary>
        /// Always true in this stub, whereas Vuforia's own method reports whether Vuforia is
        /// enabled for the app.
        /// </summary>
        public static bool IsVuforiaEnabled() { return true; }
    }

    public static class VuforiaUnity
    {
        public enum StorageType { STORAGE_ABSOLUTE }
        public enum VuforiaHint { HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, HINT_MAX_SIMULTANEOUS_OBJECT_TARGETS }

        static readonly Dictionary<VuforiaHint, int> hints = new Dictionary<VuforiaHint, int>();
        static VuforiaUnity() { EngineLoop.Resetting += hints.Clear; }

        public static bool SetHint(VuforiaHint hint, int value)
        {
            // This stub only stores and logs the hint, and nothing reads it back; Vuforia passes
            // hints such as the most simultaneous image targets on to its tracking engine.
            hints[hint] = value;
            Debug.Log("Vuforia SetHint " + hint + " = " + value);
            return true;
        }
    }

    public class TrackerManager
    {
        static TrackerManager instance;
        static TrackerManager() { EngineLoop.Resetting += () => instance = null; }
        public static TrackerManager Instance { get { return instance ?? (instance = new TrackerManager()); } }

        readonly StateManager stateManager = new StateManager();

        /// <summary>The tracker component on the AR camera (VuforiaBehaviour's object); null without one.</summary>
        public T GetTracker<T>() where T : Tracker
        {
            return VuforiaBehaviour.Instance == null ? null : VuforiaBehaviour.Instance.GetComponent<T>();
        }

        public StateManager GetStateManager() { return stateManager; }
    }

    public abstract class Tracker : Component
    {
        public bool IsActive { get; private set; }

        public bool Start()
        {
            if (!IsActive) { IsActive = true; Debug.Log("Vuforia " + GetType().Name + " started"); }
            return true;
        }

        public void Stop()
        {
            if (IsActive) { IsActive = false; Debug.Log("Vuforia " + GetType().Name + " stopped"); }
        }
    }

    public class ObjectTracker : Tracker
    {
        readonly List<DataSet> dataSets = new List<DataSet>();
        readonly List<DataSet> active = new List<DataSet>();

        public DataSet CreateDataSet()
        {
            DataSet ds = new DataSet();
            dataSets.Add(ds);
            return ds;
        }

        /// <summary>Gives each target of the set a TrackableBehaviour (see StateManager).</summary>
        public bool ActivateDataSet(DataSet dataSet)
        {
            if (dataSet == null || dataSet.Path == null || active.Contains(dataSet)) return false;
            active.Add(dataSet);
            StateManager sm = TrackerManager.Instance.GetStateManager();
            foreach (Trackable t in dataSet.Trackables) sm.Bind(t);
            Debug.Log("Vuforia data set activated: " + dataSet.Path);
            return true;
        }

        public bool DeactivateDataSet(DataSet dataSet)
        {
            if (!active.Remove(dataSet)) return false;
            Debug.Log("Vuforia data set deactivated: " + dataSet.Path);
            return true;
        }

        public IEnumerable<DataSet> GetActiveDataSets() { return active.ToList(); }

        public void DestroyAllDataSets(bool destroyTrackables)
        {
            if (destroyTrackables)
                foreach (DataSet ds in dataSets)
                    foreach (Trackable t in ds.Trackables)
                        TrackerManager.Instance.GetStateManager().DestroyTrackableBehavioursForTrackable(t, true);
            dataSets.Clear();
            active.Clear();
            Debug.Log("Vuforia all data sets destroyed");
        }
    }

    public class Trackable
    {
        internal Trackable(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class DataSet
    {
        internal readonly List<Trackable> Trackables = new List<Trackable>();

        /// <summary>The XML file the set was loaded from.</summary>
        public string Path { get; private set; }

        /// <summary>Reads the ImageTarget elements' name attributes from the XML at path (or path + ".xml").</summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            // This stub reads only the ImageTarget names from the XML and needs no .dat file
            // beside it, while Vuforia loads the target data from the .dat file that goes with the
            // XML.
            string file = File.Exists(path) ? path : path + ".xml";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                Trackables.Clear();
                foreach (XmlElement e in doc.GetElementsByTagName("ImageTarget"))
                    Trackables.Add(new Trackable(e.GetAttribute("name")));
            }
            catch (Exception e)
            {
                Debug.LogWarning("Vuforia DataSet.Load failed: " + path + ": " + e.Message);
                return false;
            }
            Path = file;
            Debug.Log("Vuforia DataSet loaded: " + file + " (" + Trackables.Count + " targets)");
            return true;
        }

        public bool Contains(Trackable trackable) { return trackable != null && Trackables.Contains(trackable); }
    }

    public class StateManager
    {
        readonly List<TrackableBehaviour> behaviours = new List<TrackableBehaviour>();

        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
        {
            return behaviours.Where(b => b != null).ToList();
        }

        /// <summary>Binds a free scene behaviour named after the target, else an ImageTargetBehaviour on a new GameObject.</summary>
        internal void Bind(Trackable t)
        {
            GameObject found = GameObject.Find(t.Name);
            TrackableBehaviour tb = found == null ? null : found.GetComponent<TrackableBehaviour>();
            if (tb == null || behaviours.Contains(tb)) tb = new GameObject(t.Name).AddComponent<ImageTargetBehaviour>();
            tb.Trackable = t;
            behaviours.Add(tb);
        }

        public void DestroyTrackableBehavioursForTrackable(Trackable trackable, bool destroyGameObject)
        {
            foreach (TrackableBehaviour tb in behaviours.Where(b => b != null && b.Trackable == trackable).ToList())
            {
                behaviours.Remove(tb);
                if (destroyGameObject) Object.Destroy(tb.gameObject);
            }
        }

        public void ReassociateTrackables() { behaviours.RemoveAll(b => b == null); }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        Status status = Status.NO_POSE;

        public Trackable Trackable { get; internal set; }
        public string TrackableName { get { return Trackable == null ? string.Empty : Trackable.Name; } }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            if (!handlers.Contains(handler)) handlers.Add(handler);
        }

        /// <summary>Stand-in only: the camera found (TRACKED) or lost (NO_POSE) this target. Ignored unless the ObjectTracker is active.</summary>
        public void ReportCameraStatus(bool found)
        {
            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (tracker == null || !tracker.IsActive)
            {
                Debug.Log("Vuforia " + TrackableName + (found ? " found" : " lost") + " ignored: the object tracker is not active");
                return;
            }
            Status previous = status;
            // Only TRACKED and NO_POSE occur in this stub; Vuforia also reports DETECTED and
            // EXTENDED_TRACKED from its own tracking.
            status = found ? Status.TRACKED : Status.NO_POSE;
            Debug.Log("Vuforia " + TrackableName + ": " + previous + " -> " + status);
            foreach (ITrackableEventHandler h in handlers.ToList()) h.OnTrackableStateChanged(previous, status);
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
        float width, height;
        public bool SetWidth(float w) { width = w; return true; }
        public bool SetHeight(float h) { height = h; return true; }
    }

    /// <summary>Added to each target by MPDSManager; does nothing here.</summary>
    public class TurnOffBehaviour : MonoBehaviour { }
}
