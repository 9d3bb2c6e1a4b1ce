/*
 * Defines scripted game actions that run as coroutines, plus plain data classes that carry the
 * same settings to and from XML. Each runtime action drives the global Manager (dialogue window,
 * pause, spawning) or moves a camera. Each one calls queueOfActions.Next() as its last step, so
 * the next queued action starts only after the current one finishes. The XML classes expose public
 * fields and a parameterless constructor, which XmlSerializer needs to build them. Serializator
 * writes a whole ActionContainer to a file path and reads one back from either a file or a
 * TextAsset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

//Dialog xml serialized

[XmlType("DialogueAction")]
public class DialogueAction :  BasicAction{
	public string message;
	public string avatarName;
	public bool pause;
	public DialogueAction(){}
	public DialogueAction(string _message, string _avatarName, bool _pause){
		message = _message;
		avatarName = _avatarName;
		pause = _pause;
	}

	/// <summary>
	/// The pause flag switches pause on or off before the window opens, and pause is switched off
	/// again at the end in either case.
	/// </summary>
	public override IEnumerator Invoke(){
		if(pause){
			Manager.SetPauseOn();
		} else {
			Manager.SetPauseOff();
		}

		Manager.dialogueWindow.isTypewriterSkipped = false;
		Manager.dialogueWindow.SetWindowActive(true);
		Manager.dialogueWindow.SetAvatar(avatarName);
		yield return null;
		// Reveals the message one character per step, waiting 0.03 real seconds each time so
		// typing still runs while paused; for "Hi" the text goes "", "H", "Hi". If the skip flag
		// gets set, i jumps to the length, the full text is shown and the loop ends.
		for(int i=0; i<message.Length+1; i++){
			if(Manager.dialogueWindow.isTypewriterSkipped){
				i = message.Length;
			}
			Manager.dialogueWindow.SetText(message.Substring(0, i));
			yield return CoroutineUtil.WaitForRealSeconds(0.03f);
		}

		// Once the text is complete, the coroutine checks every frame and only closes the window
		// and advances the queue after isWindowActive turns false.
		Manager.dialogueWindow.isTypewriterSkipped = true;
		while(Manager.dialogueWindow.isWindowActive){
			yield return null;
		}

		Manager.dialogueWindow.SetWindowActive(false);

		Manager.SetPauseOff();
		queueOfActions.Next();
	}
}

[XmlType("DialogueAction")]
public class DialogueActionXML : ActionXML{
	/// <summary>
	/// avatarName is written as a name attribute on the element rather than as a child element.
	/// </summary>
	[XmlAttribute("name")]
	public string avatarName;
	public string message;
	public bool pause;
	public DialogueActionXML(){}
	public DialogueActionXML(string _avatarName, string _message, bool _pause){
		avatarName = _avatarName;
		message = _message;
		pause = _pause;
	}
}

//Spawn xml serialized



public class SpawnAction :  BasicAction{
	private string prefabName;
	private Vector3 pos;
	private bool aggr;
	private int lookDir;
	public SpawnAction(string _prefabName, Vector3 _pos, int _lookDir, bool _aggr){
		prefabName = _prefabName;
		pos = _pos;
		lookDir = _lookDir;
		aggr = _aggr;
	}

	public override IEnumerator Invoke(){
		// Spawning happens one frame after the action starts, and the queue advances right after
		// the spawn call.
		yield return null;
		Manager.Spawn(this.prefabName, this.pos, this.lookDir, this.aggr);
		queueOfActions.Next();
	}
}
[XmlType("ActivateDirectorAction")]
public class ActivateDirectorActionXML : ActionXML{
	public ActivateDirectorActionXML(){}
}


[XmlType("SpawnAction")]
public class SpawnActionXML : ActionXML{
	public string prefabName;
	public Vector3 pos;
	public int lookDir;
	public bool aggr;
	public SpawnActionXML(){}
	public SpawnActionXML(string _prefabName, Vector3 _pos, int _lookDir, bool _aggr){
		prefabName = _prefabName;
		pos = _pos;
		lookDir = _lookDir;
		aggr = _aggr;
	}
}


//Camera xml serialized

[XmlType("CameraAction")]
public class CameraAction :  BasicAction{
	public float speed;
	public Vector3 targetPos;
	private Transform cameraTransform;
	private bool lockPlayer;
	private bool lockCamera;
	public CameraAction(){}
	public CameraAction(Transform _cameraTransform, Vector3 _targetPos, float _speed, bool _lockPlayer, bool _lockCamera){
		speed = _speed;
		targetPos = _targetPos;
		cameraTransform = _cameraTransform;
		lockPlayer = _lockPlayer;
		lockCamera = _lockCamera;
	}

	public override IEnumerator Invoke(){
		ChasePlayerCamera.inAction = true;
		Manager.isPlayerLocked = lockPlayer;
		yield return null;

		// Copying the camera's own z means the move and the distance check use only x and y.
		this.targetPos.z = this.cameraTransform.position.z; //to stick camera for testing

		// Each frame moves at most speed times deltaTime units, so speed 5 at 0.02 s moves 0.1;
		// once within 0.01 the loop stops and the position snaps exactly to the target.
		while(Vector3.Distance(this.cameraTransform.position, this.targetPos) > 0.01f){
			this.cameraTransform.position = Vector3.MoveTowards(this.cameraTransform.position, this.targetPos, this.speed * Time.deltaTime);
			yield return null;
		}
		this.cameraTransform.position = this.targetPos;
		// The player lock is released whatever lockPlayer was, but with lockCamera set inAction
		// stays true after the move.
		Manager.isPlayerLocked = false;
		if(!lockCamera){
			ChasePlayerCamera.inAction = false;
		}
		queueOfActions.Next();
	}
}

[XmlType("CameraAction")]
public class CameraActionXML : ActionXML{
	public float speed;
	public Vector3 targetPos;
	public bool lockPlayer;
	public bool lockCamera;
	public CameraActionXML(){}
	public CameraActionXML(Vector3 _targetPos, float _speed, bool _lockPlayer, bool _lockCamera){
		speed = _speed;
		targetPos = _targetPos;
		lockPlayer = _lockPlayer;
		lockCamera = _lockCamera;
	}
}

public class Serializator
{
	public Serializator(){}

	public static void SaveXml(ActionContainer _state, string _datapath){
		// These extra types let the serializer handle the XML action classes inside an
		// ActionContainer; a new action type must be added here and in both DeXml lists.
		Type[] inputTypesList = { typeof(DialogueActionXML), typeof(CameraActionXML), typeof(SpawnActionXML), typeof(ActivateDirectorActionXML) };
		XmlSerializer serializer = new XmlSerializer(typeof(ActionContainer), inputTypesList);
		// The whole document is built first, then overwrites an existing file at this path, so a
		// failed save leaves no half-written file.
		MemoryStream saving = new MemoryStream();
		serializer.Serialize(saving, _state);
		File.WriteAllBytes(_datapath, saving.ToArray());
	}

	public static ActionContainer DeXml(string _datapath){
		Type[] inputTypesList = { typeof(DialogueActionXML), typeof(CameraActionXML), typeof(SpawnActionXML), typeof(ActivateDirectorActionXML) };
		XmlSerializer serializer = new XmlSerializer(typeof(ActionContainer), inputTypesList);
		// FileMode.Open throws if no file exists at the path; the stream is disposed once
		// deserialization returns.
		using (FileStream loading = new FileStream(_datapath, FileMode.Open))
		{
			return (ActionContainer)serializer.Deserialize(XmlReader.Create(loading, SafeReaderSettings()));
		}
	}

	public static ActionContainer DeXml(TextAsset _asset){
		Type[] inputTypesList = { typeof(DialogueActionXML), typeof(CameraActionXML), typeof(SpawnActionXML), typeof(ActivateDirectorActionXML) };
		XmlSerializer serializer = new XmlSerializer(typeof(ActionContainer), inputTypesList);
		// Parses the asset's text in memory with the same reader settings as the file overload.
		return (ActionContainer)serializer.Deserialize(XmlReader.Create(new StringReader(_asset.text), SafeReaderSettings()));
	}

	/// <summary>
	/// DTDs are ignored and no resolver is set, so parsing fetches no external entities or
	/// documents.
	/// </summary>
	private static XmlReaderSettings SafeReaderSettings(){
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		return settings;
	}
}
