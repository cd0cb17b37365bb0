using UnityEngine;

/// <summary>
/// Drives the runner's speed and the level creator's difficulty from the running count of chunks
/// passed, once the level creator announces it is ready.
/// </summary>
public class LamperSpeedAndDifficultyHandler : LogicListener {
	//NEED TO SET THESE YOURSELF TO AFFECT LAMPER SPEED
	public int MinSpeed = 5;
	public int MaxSpeed = 10;
	
	//SINGULAR DIFFICULTIES THAT AFFECT THE SPEED OF LAMPER
	public int MinDifficulty;
	public int MaxDifficulty = 4;
	public int DifficultySteps;

	//USE IF YOU ARE IN A DYNAMIC DIFFICULTY MODE (E.G -> COIN COUNT, LAMPER POSITION, ETC.); WILL IGNORE CHUNK AND LAMPER SPEEDS TO ADJUST DIFFICULTIES
	public bool isDynamicDifficultyMode;

	//USE THIS TO TEST A CERTAIN DIFFICULTY BY SETTING VALUES IN INSPECTOR
	public bool isTestingDifficulty;
	public int testDifficultyIndex;
	
	//WIDTH IS THE INDEX OF 'INCREMENTAL SPEED', HEIGHT IS THE CHUNK UPDATE TO INCREMENT INDEX
	public int[] SpeedStepsArray;
	
	//INDEX IS TO ISSUE A DIFFICULTY TO THE  CORRESPONDING CHUNK SEQUENCE (I.E -> ArrayOfDifficulties[0] WILL CONTROL THE SEQUENCE OF CHUNKS FROM 0-9 * ChunkLayer). SET VALUES HERE, IS ADDITIVE WITH HEIGHT OF SpeedSteps WHILE DIFFICULTY ISNT MAXED
	public DifficultyChunkTargetPair[] ArrayOfDifficulties;

	public LamperMovement lamperObject;
	public LevelCreator creator;

	[HideInInspector]
	public int currentDifficulty = 0;
	private int difficultyIndex;
	private int nextDifficultyBreakValue = 0;

	private int speedIndex;
	private int passed = 0;

	//CHECK VARIABLES TO SEE IF GAME IS READY TO SET Lp SPEED/DIFFICULTY
	private bool checkDifficulty;
	private bool checkSpeed;

	void Start() {
		creator = LevelCreator.instance;

		currentDifficulty = creator.Difficulty;
		lamperObject = GetComponent<LamperMovement>();
		lamperObject.currentSpeed = lamperObject.LamperStats.Speed.min; //set inital speed

		// Needs at least one entry in ArrayOfDifficulties, or this indexing throws on start.
		nextDifficultyBreakValue = ArrayOfDifficulties[0].ChunkTarget; //start the chunk target difficulty

		if (isTestingDifficulty) creator.startDifficulty = testDifficultyIndex; //set difficulty to test index
	}

	//fix speed indexes by sizing
	public void RebuildSpeedArray() {
		// One speed step per unit of speed between MinSpeed and MaxSpeed, so 5 to 10 gives 5
		// steps; existing values are kept and extra ones dropped.
		int newSize = MaxSpeed - MinSpeed; //add since inspector re-arranges all
		int[] newArray = new int[newSize];
		
		for(int i = 0; i < newArray.Length; i++) {
			if (i >= SpeedStepsArray.Length) break;
			newArray[i] = SpeedStepsArray[i];
		}
		SpeedStepsArray = newArray;
	}

	//fix difficulty array by sizing
	public void RebuildDifficultyArray() {
		int newSize = DifficultySteps;
		DifficultyChunkTargetPair[] newArray = new DifficultyChunkTargetPair[newSize];

		for (int i = 0; i < newArray.Length; i++) {
			if (i >= ArrayOfDifficulties.Length) {
				// Padding slots copy the previous slot's values, so targets stay in order; with an
				// empty source array the first slot starts at MinDifficulty from chunk 0.
				newArray[i] = i == 0 ? new DifficultyChunkTargetPair(MinDifficulty, 0) : new DifficultyChunkTargetPair(newArray[i - 1].Difficulty, newArray[i - 1].ChunkTarget);
			} else {
				newArray[i] = ArrayOfDifficulties[i];
			}
		}
		ArrayOfDifficulties = newArray;
	}

	//grab new value and check to see if next index is less than current index, if there is one
	public void SubmitDifficulty(DifficultyChunkTargetPair newValue, int index) {
		ArrayOfDifficulties[index] = newValue;
		// Only logs out-of-order chunk targets; the bad value is still stored.
		for (int i = 1; i < ArrayOfDifficulties.Length; i++) {
			if (ArrayOfDifficulties[i].ChunkTarget < ArrayOfDifficulties[i - 1].ChunkTarget) {
				Debug.LogError("one of your chunk sequences is out of order. Please recheck values!");
			}
		}
	}

	public void SubmitSpeed(string newValue, int index) {
		int parsedVal;
		if (int.TryParse(newValue, out parsedVal)) {
			SpeedStepsArray[index] = parsedVal;
		} else {
			Debug.LogWarningFormat("{0} is not a valid int, please try again!", newValue); 
		}
	}

	private void HandleDifficulty() {
		int totalChunks = LevelCreator.TotalChunksPassed;

		// Each break is crossed at most once per chunk change, so one event advances the
		// difficulty by one step at most.
		if (totalChunks >= nextDifficultyBreakValue) { //we have passed the chunk line
			if (difficultyIndex >= ArrayOfDifficulties.Length) { //stop process
				checkDifficulty = false;
				currentDifficulty = ArrayOfDifficulties[ArrayOfDifficulties.Length - 1].Difficulty;
			} else { //are still in loop; set new current diff and next chunk break
				// On the last entry the break value stays put, so the next chunk change runs the
				// final branch and stops further checks.
				if (ArrayOfDifficulties.Length - 1 > difficultyIndex) { //setting next break
					nextDifficultyBreakValue = ArrayOfDifficulties[difficultyIndex + 1].ChunkTarget;
				}
				currentDifficulty = ArrayOfDifficulties[difficultyIndex].Difficulty;
			}
			difficultyIndex++; //regardless, iterate our difficulties
		}
		// The test override is applied after the scheduled value, so it always wins while testing
		// is on.
		if (isTestingDifficulty) currentDifficulty = testDifficultyIndex; //test difficulty

		LevelCreator.instance.Difficulty = currentDifficulty; //set the difficulty of the creator
	}

	public void SetDifficulty(int difficulty) {
		// Values outside MinDifficulty..MaxDifficulty are silently ignored, so IncrementDifficulty
		// past the limits does nothing.
		if (difficulty >= MinDifficulty && difficulty <= MaxDifficulty) {
			currentDifficulty = difficulty;
			LevelCreator.instance.Difficulty = currentDifficulty;
		}
	}

	public void IncrementDifficulty(int steps) {
		SetDifficulty(currentDifficulty + steps);
	}

	private void HandleSpeed() {
		int totalChunks = LevelCreator.TotalChunksPassed;

		if (speedIndex >= SpeedStepsArray.Length) {
			checkSpeed = false;
			lamperObject.currentSpeed = MaxSpeed;
		} else {
			// Speed rises linearly inside each step. With MinSpeed 5, step 0 of 4 chunks and 2
			// chunks passed: 5 + 0 + 1 + (2 - 4) / 4 = 5.5.
			lamperObject.currentSpeed = MinSpeed + speedIndex + 1 + (float)(totalChunks - (passed + SpeedStepsArray[speedIndex])) / SpeedStepsArray[speedIndex];
		}

		//this is here so that we set up passed correctly before the first call of HandleSpeed
		if (checkSpeed && (totalChunks >= (passed + SpeedStepsArray[speedIndex]))) passed += SpeedStepsArray[speedIndex++];
	}

	/////Event Handling for Difficulty
	protected override void ConnectToLogic() {
		CustomEventStream.Instance.Subscribe(LogicEventHandler, "LevelCreator", true);
		
	}
	
	protected override void DisconnectFromLogic() {
		CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "LevelCreator");
	}
	public override void LogicEventHandler (CustomEvent logicEvent) {
		string type = (string) logicEvent["Type"];
		switch (type) {
		case "Notification":
			string notification = (string)logicEvent["Notification"];
			switch (notification) {
			case "CurrentChunkChanged":
				// In dynamic mode the chunk schedule is skipped and difficulty is set only through
				// SetDifficulty or IncrementDifficulty.
				if (checkDifficulty && !isDynamicDifficultyMode) HandleDifficulty(); //if we aren't supposed to adjust d in dynamic mode
				if (checkSpeed) HandleSpeed();
				break;
			// Until this notification arrives, chunk changes adjust neither speed nor difficulty.
			case "ReadyForDifficultyAndSpeed":
				checkDifficulty = true;
				checkSpeed = true;
				break;
			}
		break;
		}
	}

	[System.Serializable]
	public class DifficultyChunkTargetPair {
		public int Difficulty;
		public int ChunkTarget;
		public DifficultyChunkTargetPair(int diff, int chunk) {
			Difficulty = diff;
			ChunkTarget = chunk;
		}
	}
}
