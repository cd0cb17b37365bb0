using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the text, font, material and mesh on this object to match CurrentLanguage, using a
/// dictionary loaded from a bundled XML resource.
/// </summary>
public class TranslateToLocalLanguage : MonoBehaviour {

	/// <summary>
	/// Expected shape is dictionary &gt; keys &gt; key, where each key holds a text element and
	/// values &gt; value. Each value has a language attribute and a text element.
	/// </summary>
	[XmlRoot("dictionary")] 
	public class TranslationDictionary
	{
		[XmlArray("keys")]
        [XmlArrayItem("key")]
		public List<Key> keys = new List<Key>();


		public struct Key
		{
			[XmlArray("values")]
        	[XmlArrayItem("value")]
			public List<Value> values;
			public string text;
		}

		public struct Value
		{
			public string text;
			[XmlAttribute("language")]
			public string Language;
		}
			
	}


	private const string LanguageUIResourcePath = "UI/TranslationMaterials/"; // Translator Child resource folder
	/// <summary>
	/// Resources.Load paths are relative to a Resources folder and carry no file extension.
	/// </summary>
	private const string DefaultDictionaryPath = "UI/TranslationMaterials/Dictionary/DefaultDictionary"; // Translator Default Dictionary folder
	private static TextAsset dictionaryXML; // Default Dictionary
	private static TextAsset DictionaryXML // Xml file, the content of the dictionary
	{
		get
		{
			if (dictionaryXML == null)
			{
				dictionaryXML = Resources.Load<TextAsset>(DefaultDictionaryPath);
			}
			
			return dictionaryXML;
		}
	}


	private static TranslationDictionary dictionaryBase; // The base of the dictionary
	/// <summary>
	/// The XML is deserialized once and kept in a static field that every instance shares.
	/// </summary>
	private static TranslationDictionary DictionaryBase // Deserialize the Xml into base, then build up the dictionary
	{
		get
		{
			if (dictionaryBase == null) {
				
				var serializer = new XmlSerializer(typeof(TranslationDictionary));
				var stream = new MemoryStream(DictionaryXML.bytes);

				dictionaryBase = (TranslationDictionary)serializer.Deserialize(stream);
				stream.Close();
				
			}
			
			return dictionaryBase;
		}
	}
	/// <summary>
	/// This is static and built for the language of whichever instance reads it first. Later
	/// language changes on any instance do not rebuild it.
	/// </summary>
	private static Dictionary<string,string> dictionary; // The Dictionary<Key, Val> for runtime
	public Dictionary<string,string> Dictionary
	{
		get
		{
			if (dictionary == null)
			{
				string currentLanguageString = CurrentLanguage.ToString();
				dictionary = new Dictionary<string,string>();
				
				List<TranslationDictionary.Key> aux_Keys = DictionaryBase.keys;
				for (int i = 0, l = aux_Keys.Count; i<l; i++)
				{
					List<TranslationDictionary.Value> aux_Values = aux_Keys[i].values;
					
					for (int j = 0, le = aux_Values.Count; j<le;j++)
					{
						// The language is compared with SystemLanguage.ToString(), for example
						// "French". If a key repeats, the later entry overwrites the earlier one.
						if(aux_Values[j].Language == currentLanguageString)
						{
							dictionary[aux_Keys[i].text] = aux_Values[j].text;
						}
					}
				}
			}
			
			return dictionary;
		}
	}


//	Translate(the text to be translate)
//	Translate the original text to local language
	public static string Translate(string originalText)
	{
		// Returns the input unchanged until some instance has built the dictionary.
		if (dictionary != null && dictionary.ContainsKey(originalText))
		{
			return dictionary[originalText];
		}
		
		return originalText;
	}


	private SystemLanguage currentLanguage; // What is the current language we want
	public SystemLanguage CurrentLanguage
	{
		get
		{
			return currentLanguage;
		}

		set
		{
			currentLanguage = value;
			string laguageStr = currentLanguage.ToString(); // Change it as a literal string
			
										// Please follow those folder structure for the material and mesh
			string materialPath = LanguageUIResourcePath + "Materials/" + name + laguageStr; 
			string fontPath = LanguageUIResourcePath+"Fonts/" + laguageStr; 
			string meshPath = LanguageUIResourcePath + "Meshs/" + name + laguageStr; 

			// Read those materials from folder
			ObjectMateral = Resources.Load<Material>(materialPath);
			// The font is set after the material. On a TextMesh, the font's own material then
			// replaces the material just loaded.
			ObjectFont = Resources.Load<Font>(fontPath);
			ObjectMesh = Resources.Load<Mesh>(meshPath);

			// Let's start!
			Translate();
		}
	}


	public bool SwitchMeshInMeshFilter; // If you want to apply mesh, you should set this flag true

	private Renderer objectRenderer; // Renderer of the text
	private TextMesh objectTextMesh; // 3D Text Mesh
	private MeshFilter objectMeshFilter; // Mesh Filter
	private Text uiText; // Text UI


	/// <summary>
	/// The getter assumes a TextMesh is present.
	/// </summary>
	private Font ObjectFont 
	{
		get
		{
			return objectTextMesh.font;
		}
		
		set
		{
			// A font that fails to load (null) leaves the current font and material as they are.
			if(value != null)
			{
				if (objectTextMesh != null)
				{
					objectTextMesh.font = value;
					ObjectMateral = value.material;	
				}

				if (uiText != null)
				{
					uiText.font = value;
				}
			}
		}
	}

	private Material ObjectMateral
	{
		get
		{
			return objectRenderer.material;
		}
		
		set
		{
			if (objectRenderer != null && value != null)
			{
				objectRenderer.material = value;
			}
		}
	}

	private Mesh ObjectMesh
	{
		get
		{
			if (objectMeshFilter != null)
			{
				return objectMeshFilter.mesh;
			}
			
			return null;
		}
		
		set
		{
			if (objectMeshFilter != null && SwitchMeshInMeshFilter) {
				
				objectMeshFilter.mesh = value;
			}
		}
	}


	private string originalText; // The original string

	void Translate()
	{
		if (objectTextMesh != null)
		{
			// When there is no entry, the original text is restored, which also undoes an earlier
			// translation.
			if (!Dictionary.ContainsKey(originalText))
			{
				objectTextMesh.text = originalText;
			} else {
				objectTextMesh.text = Dictionary[originalText];
				
			}
		}

		if (uiText != null)
		{
			if (!Dictionary.ContainsKey(originalText))
			{
				uiText.text = originalText;
			} else {
				uiText.text = Dictionary[originalText];
				
			}
		}
	}
	
	void Awake()
	{

		objectRenderer = GetComponent<Renderer>();
		objectTextMesh = GetComponent<TextMesh>();
		objectMeshFilter = GetComponent<MeshFilter>();
		uiText = GetComponent<Text>();

		if (objectTextMesh != null) {
			originalText = objectTextMesh.text;
		}

		// If both a TextMesh and a UI Text are present, the UI Text's content becomes the source
		// text.
		if (uiText != null) {
			originalText = uiText.text;
		}
		
		// This must come after the component lookups and the text capture, because the setter
		// loads assets and translates immediately.
		CurrentLanguage = Application.systemLanguage;
	}
	

}
