// The start: what Unity and the scene file would do. It builds scene 0, loads it, then reads a tap,
// typing or key a line from standard input, runs the frame and prints what the screen shows.
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Program
{
	/// <summary>
	/// Set by BuildScene and read by Handle. They point at the components of the one scene that was
	/// built, so Handle must not run before the first frame has built it.
	/// </summary>
	static DebtMaster master;
	static DebtEditor editor;
	static OptionsMenu options;

	public static void Main()
	{
		SceneManager.Scenes[0] = BuildScene;
		SceneManager.LoadScene(0);
		// The loop starts with an empty line, which Handle ignores, so the first pass only runs
		// the frames that build scene 0. The loop ends when standard input returns null.
		for (string line = ""; line != null; line = Console.ReadLine())
		{
			Console.WriteLine("-- " + line);
			try
			{
				Handle(line);
			}
			catch (Exception exception)
			{
				// as Unity does with a handler that throws
				Debug.Log(exception);
			}
			// RunFrame returns true only after it built a scene, so frames repeat until a frame
			// builds none. On the first pass that means two frames: the first builds scene 0, and
			// the second calls Start and Update on its new components.
			while (SceneManager.RunFrame())
			{
			}
			// Quit is only seen after the frames have run, and returning here prints no screen for
			// the line that caused it.
			if (Application.HasQuit)
			{
				return;
			}
			// Objects holds every object, children included, but only the three canvases carry a
			// Canvas. So each enabled canvas is printed once as a tree, in the order the canvases
			// were built.
			foreach (GameObject root in SceneManager.Objects)
			{
				Canvas canvas = root.GetComponent<Canvas>();
				if (canvas != null && canvas.enabled)
				{
					Print(root.transform, "");
				}
			}
		}
	}

	static void Handle(string line)
	{
		if (line == "")
		{
			return;
		}
		// The line splits into at most two parts: the command, then the rest with its spaces kept.
		// A line with one word gives empty text, which clears a field.
		string[] words = line.Split(' ', 2);
		string text = words.Length > 1 ? words[1] : "";
		// The screen is picked by which canvas is enabled, list first; when neither the list nor
		// the editor is enabled, options is assumed.
		string screen = master.canvas.enabled ? "list " : master.EditCanvas.enabled ? "editor " : "options ";
		// This works on every screen: it only sets the key for the Update calls of the coming
		// frame, and RunFrame clears it at the frame's end.
		if (words[0] == "back")
		{
			Input.Pressed = KeyCode.Escape;
			return;
		}
		// A command not meant for the current screen matches no case and is ignored.
		switch (screen + words[0])
		{
			case "list new":
				master.canvas.enabled = false;
				editor.NewDebt();
				break;
			case "list open":
				// Find looks only at direct children of Content, by object name. A row whose
				// button is not interactable is skipped, like the Row template's copies.
				Transform row = master.DebtParent.Find(text);
				if (row != null && row.gameObject.GetComponent<Button>().interactable)
				{
					row.gameObject.GetComponent<Debt>().StartEdit();
				}
				break;
			case "list options":
				master.canvas.enabled = false;
				master.OptionsCanvas.enabled = true;
				break;
			case "editor header":
				editor.HeaderInput.text = text;
				break;
			case "editor sum":
				editor.SumInput.text = text;
				// The field is set first, then RoundEdit runs on it, with true for the sum and
				// false for the change.
				editor.RoundEdit(true);
				break;
			case "editor change":
				editor.ChangeInput.text = text;
				editor.RoundEdit(false);
				break;
			case "editor cash":
				// Parsed with the current culture. Text that fails to parse throws, which Main
				// logs before it still runs the frame.
				editor.AddSumToEdit(float.Parse(text));
				break;
			case "editor add":
				editor.Count(true);
				break;
			case "editor subtract":
				editor.Count(false);
				break;
			case "editor save":
				editor.Save();
				break;
			case "editor cancel":
				editor.Cancel();
				break;
			case "editor remove":
				editor.Remove();
				break;
			case "options currency":
				options.CurrencyInput.text = text;
				break;
			case "options cashdefault":
				options.CashDefaultInputField.text = text;
				options.CashSliderValueInputRound();
				break;
			case "options slider":
				options.CashDefaultSlider.value = float.Parse(text);
				options.CashSliderVoid();
				break;
			case "options sumup":
				// Any text other than "on" turns the toggle off.
				options.SumUpToggle.isOn = text == "on";
				break;
			case "options confirm":
				options.ConfirmClearDebts.isOn = text == "on";
				break;
			case "options save":
				options.Save();
				break;
			case "options cancel":
				options.Cancel();
				break;
			case "options reset":
				options.ClearOptions();
				break;
			case "options clear":
				options.ClearDebts();
				break;
			case "options site":
				options.OpenDevSite();
				break;
		}
	}

	/// <summary>
	/// Writes one line per object: its name, then the value of each UI component it has, then its
	/// children two spaces deeper, depth first. An input field's text is in brackets, so an empty
	/// one prints as "Sum: []".
	/// </summary>
	static void Print(Transform transform, string indent)
	{
		GameObject gameObject = transform.gameObject;
		string line = indent + gameObject.name;
		if (gameObject.GetComponent<Text>() != null)
		{
			line += ": " + gameObject.GetComponent<Text>().text;
		}
		if (gameObject.GetComponent<InputField>() != null)
		{
			line += ": [" + gameObject.GetComponent<InputField>().text + "]";
		}
		if (gameObject.GetComponent<Toggle>() != null)
		{
			line += gameObject.GetComponent<Toggle>().isOn ? ": on" : ": off";
		}
		if (gameObject.GetComponent<Slider>() != null)
		{
			line += ": " + gameObject.GetComponent<Slider>().value;
		}
		if (gameObject.GetComponent<Scrollbar>() != null)
		{
			line += ": " + gameObject.GetComponent<Scrollbar>().value;
		}
		Console.WriteLine(line);
		foreach (Transform child in transform)
		{
			Print(child, indent + "  ");
		}
	}

	// scene 0, with the fields that the inspector sets
	static void BuildScene()
	{
		Canvas list = Add<Canvas>("List", null);
		Canvas edit = Add<Canvas>("Editor", null);
		Canvas optionsCanvas = Add<Canvas>("Options", null);
		// Only the list starts enabled, which Handle relies on to pick the first screen.
		edit.enabled = false;
		optionsCanvas.enabled = false;

		master = (DebtMaster)list.gameObject.AddComponent(typeof(DebtMaster));
		master.canvas = list;
		master.EditCanvas = edit;
		master.OptionsCanvas = optionsCanvas;
		master.debts = new Debt[0];
		GameObject content = new GameObject("Content");
		content.transform.SetParent(list.transform);
		master.DebtParent = content.transform;
		master.ContentRect = content.GetComponent<RectTransform>();

		// The row template is a root object with no Canvas, so it is never printed. Copies made by
		// Instantiate keep the name Row and the non-interactable button unless changed afterwards.
		Debt row = (Debt)new GameObject("Row").AddComponent(typeof(Debt));
		row.button = (Button)row.gameObject.AddComponent(typeof(Button));
		row.button.interactable = false;
		row.HeaderText = Add<Text>("Header", row.transform);
		row.SumText = Add<Text>("Sum", row.transform);
		master.DebtBase = row.gameObject;

		editor = (DebtEditor)edit.gameObject.AddComponent(typeof(DebtEditor));
		master.debtEditor = editor;
		editor.canvas = edit;
		editor.HeaderInput = Field("Header", edit.transform);
		editor.SumInput = Field("Sum", edit.transform);
		// These two texts are shared with the options menu through CurrencyTexts, which is how a
		// new currency reaches the editor.
		Text sumCurrency = Add<Text>("SumCurrency", edit.transform);
		editor.ChangeInput = Field("Change", edit.transform);
		Text changeCurrency = Add<Text>("ChangeCurrency", edit.transform);
		editor.HorizontalScrollbar = Add<Scrollbar>("Cash", edit.transform);
		sumCurrency.text = "€";
		changeCurrency.text = "€";

		options = (OptionsMenu)optionsCanvas.gameObject.AddComponent(typeof(OptionsMenu));
		options.CurrencyTexts = new Text[] { sumCurrency, changeCurrency };
		options.CurrencyInput = Field("Currency", optionsCanvas.transform);
		options.CashDefaultInputField = Field("CashDefault", optionsCanvas.transform);
		options.CashDefaultSlider = Add<Slider>("CashSlider", optionsCanvas.transform);
		options.SumUpToggle = Add<Toggle>("SumUp", optionsCanvas.transform);
		options.ConfirmClearDebts = Add<Toggle>("ConfirmClear", optionsCanvas.transform);
		options.VersionText = Add<Text>("Version", optionsCanvas.transform);
	}

	static T Add<T>(string name, Transform parent) where T: Component
	{
		GameObject gameObject = new GameObject(name);
		// A null parent leaves the object at the root.
		gameObject.transform.SetParent(parent);
		return (T)gameObject.AddComponent(typeof(T));
	}

	// an InputField with its child "Panel"
	static InputField Field(string name, Transform parent)
	{
		InputField field = Add<InputField>(name, parent);
		// The Panel child prints as its own line under each field, and the tests' expected screens
		// include it.
		new GameObject("Panel").transform.SetParent(field.transform);
		return field;
	}
}
