/*
 * Serializable Unity asset that only stores build and rendering options as public fields, with no
 * logic of its own; other code must read and apply them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildSettingsScriptableObject : ScriptableObject
{
	public enum SceneOrPrefabChoice
	{
		Prefabs,
		Scenes,
		Both,
		None
	}
	
	public enum OnOrOffChoice
	{
		On,
		Off
	}
	
	public enum BuildChoiceEnum
	{
		PC,
		Android
	}
	
	public BuildChoiceEnum buildTarget;
	
	public SceneOrPrefabChoice Materials;
	
	public SceneOrPrefabChoice Particles;
	
	public OnOrOffChoice EnvironmentSpecificPrefabs;
	
	public OnOrOffChoice DynamicLighting;
	
	public OnOrOffChoice DeferredLighting;
	
	public OnOrOffChoice CastAndReceiveShadows;
	
	public OnOrOffChoice Bloom;
	
	/// <summary>
	/// Range only clamps the Inspector slider; values set from code are not limited to 0 to 1.
	/// </summary>
	[Range ( 0.0f, 1.0f )]
	public float AmbientIntensity;
	
	[Range ( 0.0f, 1.0f )]
	public float ReflectionIntensity;
	
	[Range ( 1, 5 )]
	public int ReflectionBounces;
	
	public int numberOfChunksToSpawnInFront;
	
	/// <summary>
	/// Typed as Object, so the Inspector accepts any asset here, not only scenes.
	/// </summary>
	public Object MainMenuScene;
	
	[Range ( 0.0f, 1.5f )]
	public float bloomThreshold;
	
	[Range ( 0.0f, 2.5f )]
	public float bloomIntensity;
	
	[Range ( 0.25f, 5.5f )]
	public float bloomBlurSize;
	
	[Range ( 1, 4 )]
	public int bloomBlurIterations;
	
	public string endOfFileName;
	
	public bool shouldEnableForPC;
	
	public float disableByDistanceRange;
	
	/// <summary>
	/// Entries are plain Objects, so nothing checks that they are scenes.
	/// </summary>
	public List<Object> scenesToModify;

}
