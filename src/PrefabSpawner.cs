/*
 * Loads every prefab under the Resources folder "Prefabs" and builds one menu entry per prefab
 * from the "NotTestedPrefabs/Menu" template. Each entry is a pair of labels, one for the right-eye
 * camera and one for the left-eye camera, that are cross-linked and grouped under a scaled parent.
 * Each label gets a DiveGUI whose vertical slot starts at the prefab's index. Every frame, Update
 * turns vertical mouse-drag or touch movement into an offset and adds it to all DiveGUIs, which
 * scrolls the whole list together. Start must run before Update because it creates menuGUI.
 */
using UnityEngine;
using System.Collections.Generic;



public class PrefabSpawner : MonoBehaviour {
    public float MenuDistance = 0;

    /// <summary>
    /// Divisor for vertical pointer movement. With tolerance 2, a 10-pixel drag shifts the menu by
    /// 5. Zero would make every offset non-finite.
    /// </summary>
    public float tolerance = 1f;

    /// <summary>
    /// Uniform local scale given to each entry's parent. Both eye labels are parented first, so
    /// both shrink with it.
    /// </summary>
    public float ListSizeModifier = 0.5f;
    /// <summary>
    /// RemovePrefabOnClick walks up its ancestors looking for a name that ends with this suffix.
    /// </summary>
    public const string MenuItemPostfix = "MenuItem";

    private GameObject[] prefabs;
    private GameObject textPrefab;
    /// <summary>
    /// Holds the left and right label instances, keyed by prefab index. Start passes each index
    /// once, so Add never meets a duplicate key.
    /// </summary>
    private Dictionary<int, DiveGUIObject> menu;
    /// <summary>
    /// Collects every DiveGUI from both eyes, so ModifyAllMenu can shift them as one list.
    /// </summary>
    private List<DiveGUI> menuGUI;

	// Use this for initialization
	void Start () {
        // The order of this array sets each prefab's index, and so its starting vertical slot.
        prefabs = Resources.LoadAll<GameObject>("Prefabs");
        textPrefab = Resources.Load<GameObject>("NotTestedPrefabs/Menu");
        menu = new Dictionary<int, DiveGUIObject>();
        menuGUI = new List<DiveGUI>();

        for (int i = 0; i < prefabs.Length; i++ )
            SpawnMenu(prefabs[i].name, i);
	}
    void SpawnMenu(string targetName, int index)
    {
        Camera rightCamera = GameObject.FindGameObjectWithTag("RightDivecamera").GetComponentInChildren<Camera>();
        Camera leftCamera = GameObject.FindGameObjectWithTag("LeftDivecamera").GetComponentInChildren<Camera>();
        GameObject rightMenuInstance = SpawnMenuForCamera(rightCamera, "RightGUI", targetName, index, true);
        GameObject leftMenuInstance = SpawnMenuForCamera(leftCamera, "LeftGUI", targetName, index, false);
        CustomText rightEquivalent = rightMenuInstance.GetComponentInChildren<CustomText>();
        CustomText leftEquivalent = leftMenuInstance.GetComponentInChildren<CustomText>();
        // Cross-links the two labels so each one lists the other as its only equivalent text.
        rightEquivalent.EquivalentTexts = new CustomText[]{ leftEquivalent };
        leftEquivalent.EquivalentTexts = new CustomText[]{ rightEquivalent };
        GameObject instance = new GameObject(targetName + MenuItemPostfix);
        // Parenting happens before scaling, so the scale set below applies to both labels through
        // the new parent.
        instance.transform.parent = transform;
        leftMenuInstance.transform.parent = instance.transform;
        rightMenuInstance.transform.parent = instance.transform;
        instance.transform.localScale = new Vector3(ListSizeModifier, ListSizeModifier, ListSizeModifier);
        menu.Add(index, new DiveGUIObject(leftMenuInstance, rightMenuInstance));
    }
    GameObject SpawnMenuForCamera(Camera camera, string layerName, string targetName, int index, bool isRight)
    {
        // Clones the template and moves the clone and all its descendants onto the eye's layer,
        // "RightGUI" or "LeftGUI".
        GameObject menuInstance = Instantiate(textPrefab);
        ChangeLayersRecursively(menuInstance.transform, layerName);
        CustomText text = menuInstance.GetComponentInChildren<CustomText>();
        text.Content = targetName;
        menuInstance.name = targetName + layerName;
        DiveGUI gui = menuInstance.AddComponent<DiveGUI>();
        gui.camera = camera;
        gui.PercentFromBottom = .8f;
        gui.PercentFromRight = 1;
        gui.isRightCamera = isRight;
        // The prefab index is the starting FixedFromBottom value, which ModifyAllMenu later
        // shifts.
        gui.FixedFromBottom = index;
        menuGUI.Add(gui);
        return menuInstance;
    }
    /// <summary>
    /// Assigns the named layer to trans and, through recursion, to every descendant.
    /// </summary>
    void ChangeLayersRecursively(Transform trans, string name)
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in trans)
        {
            child.gameObject.layer = LayerMask.NameToLayer(name);
            ChangeLayersRecursively(child, name);
        }
    }

    void ModifyAllMenu(float deltaUpDown)
    {
        foreach (DiveGUI gui in menuGUI)
        {
            gui.FixedFromBottom += deltaUpDown;
        }
    }
    /// <summary>
    /// Last sampled pointer position. It is updated every held frame, so delta measures movement
    /// since the previous frame, not since the press.
    /// </summary>
    Vector3 mouseDownLocation = Vector3.zero;

	// Update is called once per frame
	void Update () {
        Vector3 delta = Vector3.zero;
        if (Input.mousePresent)
        {
            // On the press frame both branches run, so delta is zero. For example, pressing at
            // y=100 and reading y=130 on the next frame gives delta.y=30.
            if (Input.GetMouseButtonDown(0))
                mouseDownLocation = Input.mousePosition;

            if (Input.GetMouseButton(0))
            {
                delta = Input.mousePosition - mouseDownLocation;
                mouseDownLocation = Input.mousePosition;
            }
        }
        else
        {
            // Without a mouse, the first touch's per-frame deltaPosition is used instead.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];
                delta = touch.deltaPosition;
            }
        }
        // Horizontal movement is dropped. Only y, divided by tolerance, scrolls the menu.
        delta = new Vector3(0, delta.y / tolerance, 0);
        ModifyAllMenu(delta.y);
	}
    
}
