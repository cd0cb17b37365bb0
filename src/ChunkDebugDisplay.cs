/*
 * Shows the current chunk, its environment and the current difficulty on the attached TextMesh. It
 * does this when a CurrentChunkChanged notification arrives on the LevelCreator channel. Events
 * pass from LogicEventHandler to HandleNotification to HandleChunkChangedEvent, and each step
 * filters on one key. When enableDebug is off, Start destroys the whole object.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class ChunkDebugDisplay : LogicListener {
	public bool enableDebug = false;
	private TextMesh displayText;
	
	public override string DefaultChannel
	{
		get { return "LevelCreator"; }
	}
	
	/// <summary>
	/// Caches the TextMesh on first read, so the handlers can use it without a lookup each time.
	/// </summary>
	public TextMesh DisplayText {
		get {
			
			if (displayText == null)
			{
				
				displayText = GetComponent<TextMesh>();
			}
			return displayText;
		}
	}
	
	void Start () {
		if (!enableDebug) {
			Destroy(gameObject);
		}
	}
		
	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		// Checks that the key exists before reading Type, so events without a Type are ignored.
		if (logicEvent.ContainsKey("Type") && logicEvent["Type"].Equals("Notification"))
		{
			HandleNotification(logicEvent);
		}
	}
	
	public void OnDisable()
	{
		// Skips unsubscribing once no event stream exists.
		if(CustomEventStream.Exists)
		{
			CustomEventStream.Instance.Unsubscribe (LogicEventHandler, DefaultChannel);
		}
	}

	private void HandleNotification(CustomEvent logicEvent) 
	{
		if (logicEvent["Notification"].Equals("CurrentChunkChanged")) 
		{
			HandleChunkChangedEvent(logicEvent);
		}
	}
	
	private void HandleChunkChangedEvent(CustomEvent logicEvent) 
	{
		
		if (logicEvent.ContainsKey("CurrentChunk"))
		{
			AbstractChunk chunkObject = (AbstractChunk)logicEvent["CurrentChunk"];
			if (chunkObject != null) 
			{
				string chunkName = chunkObject.ToString();
				string environment = chunkObject.GetComponentInChildren<Environment>().ToString();
				string difficulty = LevelCreator.instance.CurrentDifficulty.ToString();
				// Builds three lines of text, for example "Chunk: …", then "Environment: …", then
				// "Difficulty: …".
				DisplayText.text = "Chunk: " + chunkName + "\nEnvironment: " + environment + "\nDifficulty: " + difficulty;
			}
		}
	}
}
