/*
 * Holds the game's input bindings and audio settings in a single instance that survives scene
 * loads, and turns raw keyboard and joystick input into direction and action queries. Awake
 * assigns default bindings. Start then runs LoadIni on the kept instance only, so values from
 * Options.ini in the data folder overwrite those defaults. Update recomputes the four direction
 * flags each frame, and GetKeyUp, GetKeyDown, GetKeyLeft and GetKeyRight return them. The jump,
 * fire, stop and start queries read Input directly. SaveIni writes the same key=value lines that
 * LoadIni parses back.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Audio;

public class ControlManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake to the first instance. Later instances destroy their GameObject, so other
	/// scripts reach the live settings through this field.
	/// </summary>
	public static ControlManager controlManager;

	public float volumeMusic, volumeEffects;
	/// <summary>
	/// True only on the instance that claimed the singleton, so only that instance reads the
	/// options file in Start.
	/// </summary>
	bool loadOptions = false;

	/// <summary>
	/// SaveIni reads the volumes from the exposed SfxVolume and MusicVolume parameters of this
	/// mixer, and LoadIni sets them there, rather than in volumeMusic or volumeEffects.
	/// </summary>
	public AudioMixer masterMixer;

	public bool inputTypeIsKeyboard;
	public bool inputTypeIsKeyboardTemp;
	/// <summary>
	/// When true, the horizontal axis sign is flipped: a negative value reads as right and a
	/// positive one as left.
	/// </summary>
	public bool inverseX;
	public bool inverseXTemp;
	/// <summary>
	/// When true, a negative vertical axis value reads as up and a positive one as down.
	/// </summary>
	public bool inverseY;
	public bool inverseYTemp;

	/// <summary>
	/// Filled from the file's language line, while SaveIni writes
	/// Languages.instance.currentLanguage instead of this field.
	/// </summary>
	public string language = "Default";

	/// <summary>
	/// Becomes true at the end of Start, after any saved options have been applied.
	/// </summary>
	public bool isLoaded;

	public KeyCode Jump { get; set; }

	public KeyCode Right { get; set; }
	public KeyCode Left { get; set; }
	public KeyCode Up { get; set; }
	public KeyCode Down { get; set; }

	public KeyCode Fire { get; set; }
	public KeyCode Stop { get; set; }

	public KeyCode JumpTemp { get; set; }

	public KeyCode RightTemp { get; set; }
	public KeyCode BackwardTemp { get; set; }
	public KeyCode UpTemp { get; set; }
	public KeyCode DownTemp { get; set; }

	public KeyCode FireTemp { get; set; }
	public KeyCode StopTemp { get; set; }

	public KeyCode JoystickStart { get; set; }
	public KeyCode JoystickStartTemp { get; set; }

	public KeyCode JoystickJump { get; set; }

	public KeyCode JoystickFire { get; set; }
	public KeyCode JoystickStop { get; set; }

	public KeyCode JoystickJumpTemp { get; set; }

	public KeyCode JoystickFireTemp { get; set; }
	public KeyCode JoystickStopTemp { get; set; }
	/// <summary>
	/// Joystick directions are axis names passed to Input.GetAxisRaw, not KeyCodes. Up and down
	/// share one axis and left and right share another, and the sign of the axis value tells the
	/// two apart.
	/// </summary>
	public string JoystickLeft;
	public string JoystickRight;
	public string JoystickUp;
	public string JoystickDown;

	public string JoystickLeftTemp;
	public string JoystickRightTemp;
	public string JoystickUpTemp;
	public string JoystickDownTemp;

	/// <summary>
	/// Every instance, including a duplicate that is being destroyed, runs the default assignments
	/// below, because Destroy only removes the object at the end of the frame.
	/// </summary>
	void Awake()
	{
		if (controlManager == null)
		{
			DontDestroyOnLoad(gameObject);
			controlManager = this;
			loadOptions = true;
		}
		else if (controlManager != this)
		{
			Destroy(gameObject);
		}

		// These defaults match the fallbacks LoadIni uses when a saved key name is not a valid
		// KeyCode.
		Jump = (KeyCode)Enum.Parse(typeof(KeyCode), "Space");

		Right = (KeyCode)Enum.Parse(typeof(KeyCode), "D");
		Left = (KeyCode)Enum.Parse(typeof(KeyCode), "A");
		Up = (KeyCode)Enum.Parse(typeof(KeyCode), "W");
		Down = (KeyCode)Enum.Parse(typeof(KeyCode), "S");
		Fire = (KeyCode)Enum.Parse(typeof(KeyCode), "L");
		Stop = (KeyCode)Enum.Parse(typeof(KeyCode), "LeftControl");

		JoystickJump = KeyCode.JoystickButton0;
		JoystickFire = KeyCode.JoystickButton2;
		JoystickStop = KeyCode.JoystickButton4;
		JoystickStart = KeyCode.JoystickButton7;
		JoystickUp = "Axis7";
		JoystickDown = "Axis7";
		JoystickLeft = "Axis6";
		JoystickRight = "Axis6";

		inputTypeIsKeyboard = true;
		language = "Default";
	}

	private void Start()
	{
		if (loadOptions)
		{
			LoadIni();
		}

		isLoaded = true;
	}

	/// <summary>
	/// Builds one key=value line per setting, using KeyCode names from ToString, and replaces the
	/// contents of Options.ini. forwardKey and backwardKey hold Right and Left, and the volumes are
	/// taken from the mixer's current values.
	/// </summary>
	public void SaveIni()
	{
		float sfxVolume;
		masterMixer.GetFloat("SfxVolume", out sfxVolume);
		float musicVolume;
		masterMixer.GetFloat("MusicVolume", out musicVolume);

		var builder = new StringBuilder();
		builder.AppendLine("sfxVolume=" + sfxVolume);
		builder.AppendLine("musicVolume=" + musicVolume);
		builder.AppendLine("forwardKey=" + controlManager.Right.ToString());
		builder.AppendLine("backwardKey=" + controlManager.Left.ToString());
		builder.AppendLine("upKey=" + controlManager.Up.ToString());
		builder.AppendLine("downKey=" + controlManager.Down.ToString());
		builder.AppendLine("fireKey=" + controlManager.Fire.ToString());
		builder.AppendLine("stopKey=" + controlManager.Stop.ToString());
		builder.AppendLine("jumpKey=" + controlManager.Jump.ToString());
		builder.AppendLine("fireKeyJoystick=" + controlManager.JoystickFire.ToString());
		builder.AppendLine("jumpKeyJoystick=" + controlManager.JoystickJump.ToString());
		builder.AppendLine("upKeyJoystick=" + JoystickUp);
		builder.AppendLine("downKeyJoystick=" + JoystickDown);
		builder.AppendLine("leftKeyJoystick=" + JoystickLeft);
		builder.AppendLine("rightKeyJoystick=" + JoystickRight);

		// JoystickStart and JoystickStop are concatenated through their enum names, the same form
		// ToString gives the other keys, so LoadIni can parse them back.
		builder.AppendLine("startKeyJoystick=" + JoystickStart);
		builder.AppendLine("stopKeyJoystick=" + JoystickStop);
		builder.AppendLine("inverseX=" + inverseX.ToString());
		builder.AppendLine("inverseY=" + inverseY.ToString());
		// Languages.instance must exist when this runs, or building the text fails before the file
		// is touched.
		builder.AppendLine("language=" + Languages.instance.currentLanguage);

		// Clears the read-only attribute first so the StreamWriter can open the existing file and
		// overwrite it.
		if (File.Exists(Application.dataPath + "/Options.ini"))
		{
			File.SetAttributes(Application.dataPath + "/Options.ini", File.GetAttributes(Application.dataPath + "/Options.ini") & ~FileAttributes.ReadOnly);
		}
		StreamWriter sr = new StreamWriter(Application.dataPath + "/Options.ini");
		sr.Write(builder.ToString());
		sr.Close();
	}

	private bool isKeyUp;
	/// <summary>
	/// Returns the flag computed by the last GetKeyUpUpdate call, so the value does not change
	/// between Update calls.
	/// </summary>
	public bool GetKeyUp()
	{
		return isKeyUp;
	}

	/// <summary>
	/// The key and the axis are combined with OR, so either device works without switching input
	/// type. With inverseY false, a raw value of 1 gives true here; a value of -1 gives false here
	/// and true in GetKeyDownUpdate.
	/// </summary>
	public void GetKeyUpUpdate()
	{
		isKeyUp = false;

		if (Input.GetKey(Up))
		{
			isKeyUp = true;
		}


		if (inverseY)
		{
			// An empty axis name is replaced by the default before querying, and the replacement
			// stays in the field.
			if (JoystickUp == "")
			{
				JoystickUp = "Axis7";
			}

			if (Input.GetAxisRaw(JoystickUp) < 0)
			{
				isKeyUp = true;
			}
		}
		else
		{
			if (JoystickUp == "")
			{
				JoystickUp = "Axis7";
			}

			if (Input.GetAxisRaw(JoystickUp) > 0)
			{
				isKeyUp = true;
			}
		}
	}

	private bool isKeyDown;
	public bool GetKeyDown()
	{
		return isKeyDown;
	}

	/// <summary>
	/// Mirrors GetKeyUpUpdate with the signs swapped, so a centred axis at 0 sets neither up nor
	/// down.
	/// </summary>
	public void GetKeyDownUpdate()
	{
		isKeyDown = false;

		if (Input.GetKey(Down))
		{
			isKeyDown = true;
		}

		if (inverseY)
		{
			if (JoystickDown == "")
			{
				JoystickDown = "Axis7";
			}

			if (Input.GetAxisRaw(JoystickDown) > 0)
			{
				isKeyDown = true;
			}
		}
		else
		{
			if (JoystickDown == "")
			{
				JoystickDown = "Axis7";
			}

			if (Input.GetAxisRaw(JoystickDown) < 0)
			{
				isKeyDown = true;
			}
		}
	}

	private bool isKeyRight;
	public bool GetKeyRight()
	{
		return isKeyRight;
	}

	/// <summary>
	/// With inverseX false, a raw value of 1 on the axis sets right; with inverseX true the same
	/// value sets left instead.
	/// </summary>
	public void GetKeyRightUpdate()
	{
		isKeyRight = false;

		// Holding both the Right and Left keys cancels out, so the keyboard sets neither flag, but
		// the joystick check below can still set it.
		if (Input.GetKey(Right) && !Input.GetKey(Left))
		{
			isKeyRight = true;
		}

		if (inverseX)
		{
			if (JoystickRight == "")
			{
				JoystickRight = "Axis6";
			}

			if (Input.GetAxisRaw(JoystickRight) < 0)
			{
				isKeyRight = true;
			}
		}
		else
		{

			if (JoystickRight == "")
			{
				JoystickRight = "Axis6";
			}

			if (Input.GetAxisRaw(JoystickRight) > 0)
			{
				isKeyRight = true;
			}
		}
	}

	private bool isKeyLeft;
	public bool GetKeyLeft()
	{
		return isKeyLeft;
	}

	public void GetKeyLeftUpdate()
	{
		isKeyLeft = false;

		// Same cancellation as the right check: both keys held leaves the keyboard contribution
		// false.
		if (Input.GetKey(Left) && !Input.GetKey(Right))
		{
			isKeyLeft = true;
		}

		if (inverseX)
		{
			if (JoystickLeft == "")
			{
				JoystickLeft = "Axis6";
			}

			if (Input.GetAxisRaw(JoystickLeft) > 0)
			{
				isKeyLeft = true;
			}
		}
		else
		{

			if (JoystickLeft == "")
			{
				JoystickLeft = "Axis6";
			}

			if (Input.GetAxisRaw(JoystickLeft) < 0)
			{
				isKeyLeft = true;
			}
		}
	}

	private bool isKeyJump;
	/// <summary>
	/// Uses GetKeyDown, so this is true only in the frame the key or button is first pressed.
	/// </summary>
	public bool GetKeyJump()
	{
		if (Input.GetKeyDown(Jump))
		{
			return true;
		}
		else if (Input.GetKeyDown(JoystickJump))
		{
			return true;
		}

		return false;
	}

	private bool isKeyFire;
	/// <summary>
	/// True in every frame that either Fire or JoystickFire is held; GetKeyFireDown reports only
	/// the press frame.
	/// </summary>
	public bool GetKeyFire()
	{
		if (Input.GetKey(Fire))
		{
			return true;
		}
		else if (Input.GetKey(JoystickFire))
		{
			return true;
		}
		return false;
	}

	public bool GetKeyFireDown()
	{
		if (Input.GetKeyDown(Fire))
		{
			return true;
		}
		else if (Input.GetKeyDown(JoystickFire))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reports the held state, like GetKeyFire, not just the press frame.
	/// </summary>
	public bool GetKeyStop()
	{
		if (Input.GetKey(Stop))
		{
			return true;
		}
		else if (Input.GetKey(JoystickStop))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Escape is fixed; only the joystick start button comes from the settings and the file.
	/// </summary>
	public bool GetKeyStart()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			return true;
		}
		else if (Input.GetKeyDown(JoystickStart))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies each known key=value line. Lines with an unknown key or no '=' are ignored, and a
	/// missing file leaves the Awake defaults in place.
	/// </summary>
	public void LoadIni(
		)
	{
        if (!File.Exists(Application.dataPath + "/Options.ini"))
        {
            return;
        }
		
		StreamReader rd = new StreamReader(Application.dataPath + "/Options.ini");
		string t_line;

		while ((t_line = rd.ReadLine()) != null)
		{
			// Splits on every '=', so for a line like language=a=b only a is applied. Spaces
			// around either side stay in place, so a key with spaces does not match and a key
			// value with spaces falls back to its default.
			string[] parts = t_line.Split('=');
			if (parts.Length < 2) continue;

			string option = parts[0];

			// Maps each option name to a case number. The lookup is case-sensitive, so a line
			// starting with sfxvolume is ignored.
			Dictionary<string, int> _stringSwitchMap =
			new Dictionary<string, int>(20) {
				            { "sfxVolume", 0 },
				            { "musicVolume", 1 },
				            { "forwardKey", 2 },
				            { "backwardKey", 3 },
				            { "upKey", 4 },
				            { "downKey", 5 },
				            { "jumpKey", 6 },
				            { "fireKey", 7 },
				            { "stopKey", 8 },
				            { "startKeyJoystick", 9 },
				            { "jumpKeyJoystick", 10 },
				            { "fireKeyJoystick", 11 },
				            { "stopKeyJoystick", 12 },
				            { "upKeyJoystick", 13 },
				            { "downKeyJoystick", 14 },
				            { "leftKeyJoystick", 15 },
				            { "rightKeyJoystick", 16 },
				            { "inverseX", 17 },
				            { "inverseY", 18 },
				            { "language", 19 }
			};

			if (option != null) {
				int caseSwitch;
				bool _found = _stringSwitchMap.TryGetValue(option, out caseSwitch);
				if (_found) {
	                switch (caseSwitch)
	                {

	                    // A volume that cannot be parsed becomes -80, and every value is then
	                    // clamped into -80..0; for example, 5 becomes 0 and -100 becomes -80.
	                    case 0:
	                        float volumeSfx = 0f;
	                        if (float.TryParse(parts[1], out volumeSfx))
	                        {
	                            //Do nothing;
	                        }
	                        else
	                        {
	                            volumeSfx = -80;
	                        }

	                        volumeSfx = Mathf.Clamp(volumeSfx, -80, 0);

	                        masterMixer.SetFloat("SfxVolume", volumeSfx);

	                        break;


	                    case 1:
	                        // This local has the same name as the field and hides it, so loading
	                        // sets only the mixer parameter and leaves the field unchanged.
	                        float volumeMusic = 0f;
	                        if (float.TryParse(parts[1], out volumeMusic))
	                        {
	                            //Do nothing;
	                        }
	                        else
	                        {
	                            volumeMusic = -80;
	                        }

	                        volumeMusic = Mathf.Clamp(volumeMusic, -80, 0);

	                        masterMixer.SetFloat("MusicVolume", volumeMusic);

	                        break;

	                    case 2: {
						    string part = parts [1];
						    // Only a defined KeyCode name with exact case is accepted, so
						    // rightarrow falls back to D.
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    Right = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    Right = (KeyCode)Enum.Parse (typeof(KeyCode), "D");
						    }
					    }
					    break;
	                    case 3: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    Left = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    Left = (KeyCode)Enum.Parse (typeof(KeyCode), "A");
						    }
					    }
	                        break;
	                    case 4: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    Up = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    Up = (KeyCode)Enum.Parse (typeof(KeyCode), "W");
						    }
					    }
	                        break;
	                    case 5: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    Down = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    Down = (KeyCode)Enum.Parse (typeof(KeyCode), "S");
						    }
					    }
	                        break;
	                    case 6: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    Jump = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    Jump = (KeyCode)Enum.Parse (typeof(KeyCode), "Space");
						    }
					    }
	                        break;
	                    case 7: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    Fire = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    Fire = (KeyCode)Enum.Parse (typeof(KeyCode), "L");
						    }
					    }
	                        break;
	                    case 8: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    Stop = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    Stop = (KeyCode)Enum.Parse (typeof(KeyCode), "LeftControl");
						    }
					    }
	                        break;
	                    // Joystick buttons fall back to the same buttons Awake assigns.
	                    case 9: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    JoystickStart = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    JoystickStart = KeyCode.JoystickButton7;
						    }
					    }
	                        break;
	                    case 10: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    JoystickJump = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    JoystickJump = KeyCode.JoystickButton0;
						    }
					    }
	                        break;
	                    case 11: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    JoystickFire = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    JoystickFire = KeyCode.JoystickButton2;
						    }
					    }
	                        break;
	                    case 12: {
						    string part = parts [1];
						    if (Enum.IsDefined(typeof(KeyCode), part)) {
							    JoystickStop = (KeyCode)Enum.Parse (typeof(KeyCode), part);
						    } else {
							    JoystickStop = KeyCode.JoystickButton4;
						    }
					    }
	                        break;
	                    // Axis names are taken as written. A line like upKeyJoystick= stores an
	                    // empty name, which GetKeyUpUpdate replaces with Axis7 the first time it
	                    // runs.
	                    case 13: {
						    if (parts [1] != null) {
							    JoystickUp = parts [1];
						    } else {
							    JoystickUp = "Axis7";
						    }
					    }
	                        break;
	                    case 14: {
						    if (parts [1] != null) {
							    JoystickDown = parts [1];
						    } else {
							    JoystickDown = "Axis7";
						    }
					    }
	                        break;
	                    case 15: {
						    if (parts [1] != null) {
							    JoystickLeft = parts [1];
						    } else {
							    JoystickLeft = "Axis6";
						    }
					    }
	                        break;
	                    case 16: {
						    if (parts [1] != null) {
							    JoystickRight = parts [1];
						    } else {
							    JoystickRight = "Axis6";
						    }
					    }
	                        break;
	                    // bool.TryParse accepts True or False in any case, the form SaveIni
	                    // writes; any other text turns the inversion off.
	                    case 17: {
						    string part = parts [1];
						    bool valor;
						    if (bool.TryParse (part, out valor)) {
							    inverseX = valor;
						    } else {
							    inverseX = false;
						    }
					    }
	                        break;
	                    case 18: {
						    string part = parts [1];
						    bool valor;
						    if (bool.TryParse (part, out valor)) {
							    inverseY = valor;
						    } else {
							    inverseY = false;
						    }
					    }
	                        break;
	                    case 19: {
						    // The value is stored as written, even if it is empty.
						    language = parts [1];
					    	}
	                        break;

	                    default:
	                        break;

	                }
				}
			}
		}
				
		rd.Close();
	}

	// Update is called once per frame
	void Update()
	{
		// Other scripts see the flags from whichever of these calls ran last, which depends on
		// script execution order within the frame.
		GetKeyDownUpdate();
		GetKeyUpUpdate();
		GetKeyLeftUpdate();
		GetKeyRightUpdate();
	}
}
