/*
 * A named bag of typed values, with one dictionary per value type and nested messages allowed as
 * single values or arrays. Callers fill it with the Put methods and read it back with the matching
 * Get method or with the whole typed dictionary. HasKey, GetKeys and RemoveElement span all ten
 * dictionaries, while each Put and Get touches only its own type. As a result, the same key can be
 * stored once under each type. MessageSystem keeps a registered instance for later retrieval by
 * GetMessage.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageSyntax {
	/// <summary>
	/// Each dictionary below holds one value type, and the constructor creates every one of them,
	/// so they are non-null from the start.
	/// </summary>
	private Dictionary<string, bool> boolDict;
	private Dictionary<string, bool[]> boolArrayDict;
	private Dictionary<string, byte> byteDict;
	private Dictionary<string, int> intDict;
	private Dictionary<string, int[]> intArrayDict;
	private Dictionary<string, float> floatDict;
	private Dictionary<string, string> stringDict;
	private Dictionary<string, string[]> stringArrayDict;
	private Dictionary<string, MessageSyntax> messageSyntaxDict;
	private Dictionary<string, MessageSyntax[]> messageSyntaxArrayDict;

	public enum MessageType {
		Sending,
		Requesting
	}

	public string MessageName { get; private set; }

	public MessageSystem.MessageIntender MessageTo { get; private set; }

	public MessageSyntax.MessageType Message_Type { get; private set; }

	public MessageSyntax(string messageName) {
		this.MessageName = messageName;
		boolDict = new Dictionary<string, bool> ();
		boolArrayDict = new Dictionary<string, bool[]> ();
		byteDict = new Dictionary<string, byte> ();
		intDict = new Dictionary<string, int> ();
		intArrayDict = new Dictionary<string, int[]> ();
		floatDict = new Dictionary<string, float> ();
		stringDict = new Dictionary<string, string> ();
		stringArrayDict = new Dictionary<string, string[]> ();
		messageSyntaxDict = new Dictionary<string, MessageSyntax> ();
		messageSyntaxArrayDict = new Dictionary<string, MessageSyntax[]> ();
	}

	//check
	public bool HasKey(string keyName) {
		// Returns true if the key exists under any type; a key stored under several types still
		// yields a single true.
		return boolDict.ContainsKey (keyName) ||
		       boolArrayDict.ContainsKey (keyName) ||
		       byteDict.ContainsKey (keyName) ||
		       floatDict.ContainsKey (keyName) ||
		       intDict.ContainsKey (keyName) ||
		       intArrayDict.ContainsKey (keyName) ||
		       stringDict.ContainsKey (keyName) ||
		       stringArrayDict.ContainsKey (keyName) ||
		       messageSyntaxDict.ContainsKey (keyName) ||
		       messageSyntaxArrayDict.ContainsKey (keyName);
	}

	/// <summary>
	/// Sums the sizes of all ten dictionaries; a key stored under two types counts twice, matching
	/// the duplicates GetKeys returns.
	/// </summary>
	private int GetKeysCount() {
		int keysCount = boolDict.Keys.Count + boolArrayDict.Keys.Count +
		                byteDict.Keys.Count + floatDict.Keys.Count +
		                intDict.Keys.Count + intArrayDict.Keys.Count +
		                stringDict.Keys.Count + stringArrayDict.Keys.Count +
		                messageSyntaxDict.Keys.Count + messageSyntaxArrayDict.Keys.Count;
		return keysCount;
	}

	//Keys
	public string[] GetKeys() {
		// The array is sized to the exact total, so each CopyTo below fits. startIndex advances by
		// each dictionary's count, laying the blocks end to end. Example: with 2 bools and 1 int,
		// the bools land at 0 and 1 and the int at 2.
		int elementCount = GetKeysCount ();

		string[] keysArray = new string[elementCount];
		int startIndex = 0;

		boolDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += boolDict.Keys.Count;

		boolArrayDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += boolArrayDict.Keys.Count;

		byteDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += byteDict.Keys.Count;

		intDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += intDict.Keys.Count;

		intArrayDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += intArrayDict.Keys.Count;

		floatDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += floatDict.Keys.Count;

		stringDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += stringDict.Keys.Count;

		stringArrayDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += stringArrayDict.Keys.Count;

		messageSyntaxDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += messageSyntaxDict.Keys.Count;

		messageSyntaxArrayDict.Keys.CopyTo (keysArray, startIndex);
		startIndex += messageSyntaxArrayDict.Keys.Count;

		return keysArray;
	}

	public List<string> GetKeys_List() {
		// Keys come in the same order as GetKeys: bool, bool array, byte, int, int array, float,
		// string, string array, message, message array. The capacity is preset to the total count.
		List<string> keysList = new List<string> (GetKeysCount ());

		keysList.AddRange (boolDict.Keys);
		keysList.AddRange (boolArrayDict.Keys);
		keysList.AddRange (byteDict.Keys);
		keysList.AddRange (intDict.Keys);
		keysList.AddRange (intArrayDict.Keys);
		keysList.AddRange (floatDict.Keys);
		keysList.AddRange (stringDict.Keys);
		keysList.AddRange (stringArrayDict.Keys);
		keysList.AddRange (messageSyntaxDict.Keys);
		keysList.AddRange (messageSyntaxArrayDict.Keys);

		return keysList;
	}

	//Bool
	public void PutBool(string key, bool val) {
		if(boolDict == null) {
			boolDict = new Dictionary<string, bool>();
		}
		// Dictionary.Add throws ArgumentException if the key already holds a bool, so call
		// RemoveElement first to replace a value. Every Put method below behaves the same way.
		boolDict.Add (key, val);
	}

	public bool GetBool(string key) {
		// Throws KeyNotFoundException if the key was never put as a bool, even when it exists
		// under another type. Check HasKey or the typed dictionary first. Every Get method below
		// works the same way.
		return boolDict [key];
	}

	public Dictionary<string, bool> GetBool_Dict() {
		// Returns the live dictionary rather than a copy, so the caller's edits change this
		// message.
		return boolDict;
	}

	//BoolArray
	public void PutBoolArray(string key, bool[] val) {
		if(boolArrayDict == null) {
			boolArrayDict = new Dictionary<string, bool[]>();
		}
		boolArrayDict.Add (key, val);
	}

	public bool[] GetBoolArray(string key) {
		return boolArrayDict [key];
	}

	public Dictionary<string, bool[]> GetBoolArray_Dict() {
		return boolArrayDict;
	}

	// Byte
	public void PutByte(string key, byte val) {
		if(byteDict == null) {
			byteDict = new Dictionary<string, byte>();
		}
		byteDict.Add (key, val);
	}

	public byte GetByte(string key) {
		return byteDict [key];
	}

	public Dictionary<string, byte> GetByte_Dict() {
		return byteDict;
	}

	// Int
	public void PutInt(string key, int val) {
		if(intDict == null) {
			intDict = new Dictionary<string, int>();
		}
		intDict.Add (key, val);
	}

	public int GetInt(string key) {
		return intDict [key];
	}

	public Dictionary<string, int> GetInt_Dict() {
		return intDict;
	}

	//IntArray
	public void PutIntArray(string key, int[] val) {
		if(intArrayDict == null) {
			intArrayDict = new Dictionary<string, int[]>();
		}
		intArrayDict.Add (key, val);
	}

	public int[] GetIntArray(string key) {
		return intArrayDict [key];
	}

	public Dictionary<string, int[]> GetIntArray_Dict() {
		return intArrayDict;
	}

	//Float
	public void PutFloat(string key, float f) {
		if(floatDict == null) {
			floatDict = new Dictionary<string, float>();
		}
		floatDict.Add (key, f);
	}

	public float GetFloat(string key) {
		return floatDict [key];
	}

	public Dictionary<string, float> GetFloat_Dict() {
		return floatDict;
	}

	//String
	public void PutString(string key, string val) {
		if(stringDict == null) {
			stringDict = new Dictionary<string, string>();
		}
		stringDict.Add (key, val);
	}

	public string GetString(string key) {
		return stringDict [key];
	}

	public Dictionary<string, string> GetString_Dict() {
		return stringDict;
	}
	// String Array
	public void PutStringArray(string key, string[] val) {
		if(stringArrayDict == null) {
			stringArrayDict = new Dictionary<string, string[]>();
		}
		stringArrayDict.Add (key, val);
	}

	public string[] GetStringArray(string key) {
		return stringArrayDict [key];
	}

	public Dictionary<string, string[]> GetStringArray_Dict() {
		return stringArrayDict;
	}

	//Message
	public void PutMessageSyntax(string key, MessageSyntax val) {
		if(messageSyntaxDict == null) {
			messageSyntaxDict = new Dictionary<string, MessageSyntax>();
		}
		// The nested message is stored by reference, so later Puts on val show through this
		// message.
		messageSyntaxDict.Add (key, val);
	}

	public MessageSyntax GetMessageSyntax(string key) {
		return messageSyntaxDict [key];
	}

	public Dictionary<string, MessageSyntax> GetMessageSyntax_Dict() {
		return messageSyntaxDict;
	}

	//Message Array
	public void PutMessageSyntaxArray(string key, MessageSyntax[] val) {
		if(messageSyntaxArrayDict == null) {
			messageSyntaxArrayDict = new Dictionary<string, MessageSyntax[]>();
		}
		messageSyntaxArrayDict.Add (key, val);
	}

	public MessageSyntax[] GetMessageSyntaxArray(string key) {
		return messageSyntaxArrayDict [key];
	}

	public Dictionary<string, MessageSyntax[]> GetMessageSyntaxArray_Dict() {
		return messageSyntaxArrayDict;
	}

	/// <summary>
	/// Removes the key from every type at once. Dictionary.Remove returns false rather than
	/// throwing when the key is absent, so unknown keys are ignored.
	/// </summary>
	public void RemoveElement(string key) {
		boolDict.Remove (key);
		boolArrayDict.Remove (key);
		byteDict.Remove (key);
		intDict.Remove (key);
		intArrayDict.Remove (key);
		floatDict.Remove (key);
		stringDict.Remove (key);
		stringArrayDict.Remove (key);
		messageSyntaxDict.Remove (key);
		messageSyntaxArrayDict.Remove (key);
	}
}
