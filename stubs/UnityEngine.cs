// Stand-in for the Unity engine: only what the scripts call, and the host's part (Engine, Input.SetKey
// and SetAxis, SendMessage, Application.platform and quitCalled). No physics, rendering or sound is
// simulated: rpm, positions and collisions are set by the host.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool (Object o) { return o!=null && !o.destroyed; }

		public static T[] FindObjectsOfType<T> () where T : Object {
			return GameObject.all.Where(g=>g.activeSelf).SelectMany(g=>g.components).OfType<T>().ToArray();
		}

		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		/// <summary>
		/// This takes effect at once, while Unity destroys at the end of the current frame.
		/// </summary>
		public static void Destroy (Object o) {
			o.destroyed=true;
			GameObject g=o as GameObject;
			if(g==null)return;
			GameObject.all.Remove(g);
			foreach(Component c in g.components)c.destroyed=true;
		}

		/// <summary>
		/// In this stub a component throws InvalidCastException, while Unity keeps the component's
		/// object.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) { ((GameObject)target).keep=true; }

		// Art is not shipped: a copy of a blank placeholder asset is an empty object.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject g=new GameObject(original.name+"(Clone)");
			g.transform.position=position;
			g.transform.rotation=rotation;
			return g;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all=new List<GameObject>();
		internal List<Component> components=new List<Component>();
		internal bool keep;
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name=name;
			all.Add(this);
			transform=AddComponent<Transform>();
		}

		/// <summary>
		/// This stub matches exact names only, while Unity also follows a path with slashes.
		/// </summary>
		public static GameObject Find (string name) { return all.FirstOrDefault(g=>g.activeSelf && g.name==name); }

		public T AddComponent<T> () where T : Component, new() {
			T c=new T();
			c.gameObject=this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Children stay active here, unlike Unity, where deactivating a parent deactivates them.
		/// </summary>
		public void SetActive (bool value) { activeSelf=value; }

		public void SendMessage (string message, object value=null) {
			foreach(Component c in components.ToArray())c.Call(message,value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name=value; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }

		internal void Call (string message, object value) {
			MethodInfo m=GetType().GetMethod(message,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
			if(m!=null)m.Invoke(this,BindingFlags.DoNotWrapExceptions,null,m.GetParameters().Length==0 ? null : new object[]{value},null);
		}
	}

	public class Behaviour : Component {
		public bool enabled=true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	// The host's part: the engine's frame loop and scene loading.
	public static class Engine {
		// Start once to each enabled behaviour of an active object, then FixedUpdate and Update.
		public static void Frame (float dt) {
			Time.deltaTime=Time.fixedDeltaTime=dt;
			// Each frame runs exactly one FixedUpdate with the frame's dt, where Unity runs it
			// zero or more times on a fixed step. Awake and OnEnable are never sent.
			foreach(string message in new[]{"Start","FixedUpdate","Update"}){
				foreach(MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()){
					if(!b || !b.enabled || !b.gameObject.activeSelf || b.started!=(message!="Start"))continue;
					b.started=true;
					b.Call(message,null);
				}
			}
			Input.pressed.Clear();
		}

		// Every object but those kept by DontDestroyOnLoad goes.
		public static void LoadScene () {
			foreach(GameObject g in GameObject.all.ToArray()){
				if(!g.keep)Object.Destroy(g);
			}
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localEulerAngles;
		public Quaternion rotation;
		List<Transform> children=new List<Transform>();

		public void SetParent (Transform parent) { parent.children.Add(this); }

		public Transform FindChild (string name) { return children.FirstOrDefault(c=>c.name==name); }

		/// <summary>
		/// This adds to the stored angles without wrapping, so a full turn reads 360 more, while
		/// Unity reads angles back within 0 to 360.
		/// </summary>
		public void Rotate (float x, float y, float z) { localEulerAngles=new Vector3(localEulerAngles.x+x,localEulerAngles.y+y,localEulerAngles.z+z); }
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero=new Vector3(0,0,0);
		public static readonly Vector3 up=new Vector3(0,1,0);

		public Vector3 (float x, float y, float z) { this.x=x; this.y=y; this.z=z; }

		public float magnitude { get { return (float)System.Math.Sqrt(x*x+y*y+z*z); } }

		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x*d,a.y*d,a.z*d); }
	}

	public struct Quaternion {
	}

	public static class Mathf {
		public const float Rad2Deg=(float)(180/System.Math.PI);
		public static float Abs (float f) { return System.Math.Abs(f); }
		/// <summary>
		/// This throws if min exceeds max, which Unity's Clamp does not.
		/// </summary>
		public static float Clamp (float value, float min, float max) { return System.Math.Clamp(value,min,max); }
		public static float Atan2 (float y, float x) { return (float)System.Math.Atan2(y,x); }

		public static float DeltaAngle (float current, float target) {
			float d=((target-current)%360+360)%360;
			return d>180 ? d-360 : d;
		}
	}

	public static class Random {
		static System.Random generator=new System.Random();
		public static float value { get { return (float)generator.NextDouble(); } }
	}

	public static class Time {
		public static float deltaTime;
		public static float fixedDeltaTime;
	}

	public enum KeyCode { Space, F12, KeypadPlus, KeypadMinus }

	public class Gyroscope {
		public bool enabled;
	}

	public static class Input {
		static HashSet<KeyCode> held=new HashSet<KeyCode>();
		internal static HashSet<KeyCode> pressed=new HashSet<KeyCode>();
		static Dictionary<string,float> axes=new Dictionary<string,float>();
		public static Gyroscope gyro=new Gyroscope();

		/// <summary>
		/// An axis never set gives 0, while Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis (string name) { return axes.GetValueOrDefault(name); }
		public static bool GetKey (KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return pressed.Contains(key); }

		// The host's part: a key goes down (GetKeyDown for the next frame) or up; an axis is set.
		public static void SetKey (KeyCode key, bool down) {
			if(!down)held.Remove(key);
			else if(held.Add(key))pressed.Add(key);
		}

		public static void SetAxis (string name, float value) { axes[name]=value; }
	}

	public enum RuntimePlatform { Android, WindowsEditor }

	public static class Application {
		// Set by the host, and Quit recorded for it.
		public static RuntimePlatform platform=RuntimePlatform.Android;
		public static bool quitCalled;
		public static void Quit () { quitCalled=true; }
	}

	public static class PlayerPrefs {
		static Dictionary<string,int> ints=new Dictionary<string,int>();
		public static int GetInt (string key) { return ints.GetValueOrDefault(key); }
		public static void SetInt (string key, int value) { ints[key]=value; }
		public static void DeleteAll () { ints.Clear(); }
	}

	// Art and sound are not shipped: an asset is a blank placeholder of that name.
	public static class Resources {
		public static Object Load (string path) { return Load<Object>(path); }
		/// <summary>
		/// This never gives null, while Unity returns null for a missing path.
		/// </summary>
		public static T Load<T> (string path) where T : Object, new() { return new T{name=path}; }
	}

	public class AudioClip : Object {
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume=1;
		public float pitch=1;
		public void Play () {}
		public void PlayDelayed (float delay) {}
		public void Stop () {}
	}

	public class Rigidbody : Component {
		public Vector3 centerOfMass;
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public struct JointSpring {
		public float spring, damper;
	}

	public struct WheelFrictionCurve {
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public class WheelCollider : Component {
		public float suspensionDistance, mass, rpm, motorTorque, brakeTorque;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public ContactPoint[] contacts;
	}
}
