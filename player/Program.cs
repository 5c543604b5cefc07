// The start: does the Unity player's part outside Unity. It sets the paths and the screen, registers
// the scene builders (Scenes.cs), loads Boot, then takes the player's commands from standard input.
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Player
{
	public static void Start(string save_folder)
	{
		Engine.Reset();
		Application.persistentDataPath = Path.GetFullPath(save_folder);
		Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.dpi = 480;
		SystemInfo.deviceModel = "Android Phone";
		Scenes.Register();
		Engine.Boot("Boot");
		Engine.RunUntilIdle(10);
	}

	/// <summary>
	/// The Nth (0 first) active object of that name, or null; with touchable, only one that no
	/// CanvasGroup above it keeps from touches.
	/// </summary>
	public static GameObject Find(string name, int n = 0, bool touchable = false)
	{
		return Engine.Objects.Where(p => p.name == name && p.activeInHierarchy && (!touchable || Touchable(p))).Skip(n).FirstOrDefault();
	}

	static bool Touchable(GameObject go)
	{
		for(Transform t = go.transform ; t != null ; t = t.parent) {
			var group = t.GetComponent<CanvasGroup>();
			if(group != null && !group.blocksRaycasts) return false;
		}
		return true;
	}

	/// <summary>
	/// Runs one command line, then frames until nothing waits (10 s of game time at most).
	/// Returns false on quit.
	/// </summary>
	public static bool Command(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(a.Length == 0) return true;
		float[] v = a.Skip(1).Select(p => float.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f).ToArray();
		switch(a[0]) {
		case "click":
		case "hold":
			GameObject target = a.Length > 1 ? Find(a[1], v.Length > 1 ? (int)v[1] : 0, true) : null;
			if(target == null) {
				Console.WriteLine("no active object " + (a.Length > 1 ? a[1] : ""));
				break;
			}
			var data = new PointerEventData();
			if(a[0] == "hold") {
				Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
				Engine.Run(1.5f);
				Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			}
			Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
			break;
		case "draw":
			if(v.Length < 4) { Console.WriteLine("draw X0 Y0 X1 Y1"); break; }
			var canvas = UnityEngine.Object.FindObjectOfType<Paint.Canvas>();
			if(canvas == null) { Console.WriteLine("no paint canvas"); break; }
			var from = new Vector2(v[0], v[1]);
			var to = new Vector2(v[2], v[3]);
			var press = new PointerEventData { position = from, pressPosition = from };
			Send<IPointerDownHandler>(canvas.gameObject, h => h.OnPointerDown(press));
			if(from.x != to.x || from.y != to.y) {
				var drag = new PointerEventData { position = to, pressPosition = from, delta = to - from };
				Send<IDragHandler>(canvas.gameObject, h => h.OnDrag(drag));
				Send<IEndDragHandler>(canvas.gameObject, h => h.OnEndDrag(drag));
			}
			break;
		case "yes":
		case "no":
			DialogManager.Instance.Answer(a[0] == "yes");
			break;
		case "wait":
			Engine.Run(v.Length > 0 ? v[0] : 0);
			return true;
		case "show":
			Show();
			break;
		case "quit":
			Engine.Quit();
			return false;
		default:
			Console.WriteLine("commands: click NAME [N], hold NAME [N], draw X0 Y0 X1 Y1, yes, no, wait SECONDS, show, quit");
			return true;
		}
		Engine.RunUntilIdle(10);
		return true;
	}

	/// <summary>
	/// The event system's part: each handler on the object gets the event, and an exception in one
	/// is logged, as Unity does.
	/// </summary>
	static void Send<T>(GameObject target, Action<T> action)
	{
		foreach(var h in target.GetComponents<T>()) {
			try {
				action(h);
			}
			catch(Exception e) {
				Debug.LogError(e);
			}
		}
	}

	static void Show()
	{
		Console.WriteLine("scene: " + Engine.SceneName);
		var live = Engine.Objects.Where(p => p.activeInHierarchy && Touchable(p)).ToList();
		Console.WriteLine("buttons: " + string.Join(" ", live.Where(p => p.GetComponent<UnityEngine.UI.Button>() != null).Select(p => p.name)));
		foreach(var t in live.Select(p => p.GetComponent<UnityEngine.UI.Text>()).Where(t => t != null && !string.IsNullOrEmpty(t.text)))
			Console.WriteLine("text " + t.name + ": " + t.text.Replace("\n", " / "));
		var canvas = UnityEngine.Object.FindObjectOfType<Paint.Canvas>();
		if(canvas != null) {
			var corners = new Vector3[4];
			canvas.GetComponent<UnityEngine.UI.RawImage>().rectTransform.GetWorldCorners(corners);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "paint canvas: x {0} y {1} to x {2} y {3}", corners[0].x, corners[0].y, corners[2].x, corners[2].y));
		}
	}

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "save");
		string line;
		while((line = Console.ReadLine()) != null) {
			if(!Command(line.Trim())) return 0;
		}
		Engine.Quit();
		return 0;
	}
}
