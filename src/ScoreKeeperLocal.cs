using UnityEngine;

/// <summary>
/// Per-level score keeper. It uses the same chain rules and can also spawn a popup showing the
/// points earned.
/// </summary>
public class ScoreKeeperLocal : MonoBehaviour {
    public TextMesh scoreDisplay; // reference to a text mesh that displays current score
    public TextMesh bonusTimerDisplay; // name says it all
    public TextMesh smashChainDisplay; // name says it all
    public TextMesh bounceChainDisplay; // name says it all

    public GameObject scorePopup; // point popup object to be spawned on gold ball destruction

    private int score;

    private QBrick[] qBrickList; // array of currently active bricks in the game    
    private float bonusTimer; // persistent limit for chain building actions
    private int bounceChain = 1;
    private int smashChain = 1;

    private float stopCheckClock;

    public float stopCheckInterval = 2.5f;
    // use to tally up points
    public void AddPoints(int points) {
        score += bounceChain * smashChain * points;
        UpdateDisplay(scoreDisplay, score);
    }

    // use to tally up points with added information about spawn location
    // used for spawning popups
    public void AddPoints(int points, Vector3 loc) {
        // This multiplied total is both added to the score and shown in the popup.
        int localPoints = bounceChain*smashChain*points;
        score += localPoints;

        // Popups appear only for positive totals. Zero or negative points change the score
        // silently.
        if (scorePopup != null && localPoints > 0) {
            GameObject popup = (GameObject)Instantiate(scorePopup);
            TextMesh popupText = popup.GetComponent<TextMesh>();
            // Only the position is set, so the popup keeps the prefab's rotation.
            popup.transform.position = loc;

            if (popupText != null) {
                popupText.text = localPoints.ToString();
            }
        }

        UpdateDisplay(scoreDisplay, score);
    }

    public void AddSmashChain() {
        smashChain++;
        UpdateDisplay(smashChainDisplay, smashChain);
    }

    public void AddBounceChain() {
        bounceChain++;
        UpdateDisplay(bounceChainDisplay, bounceChain);
    }

    public void SubtractSmashChain(int reduction) {
        // A cut that would reach 0 or below is ignored, which keeps the chain at 1 or more.
        if (smashChain - reduction > 0) {
            smashChain = smashChain - reduction;
        }
        UpdateDisplay(smashChainDisplay, smashChain);
    }

    public void SubtractBounceChain(int reduction) {
        if (bounceChain - reduction > 0) {
            bounceChain = bounceChain - reduction;
        }
        UpdateDisplay(bounceChainDisplay, bounceChain);
    }

    public void AddToBonusTimer(float newTime) {
        // Chains survive only while this total stays above zero.
        bonusTimer += newTime;
    }

    // reset score multipliers and the bonus timer
    public void ResetMultipliers() {
        // Changes values only. The chain and score displays stay stale until UpdateDisplay() is
        // called.
        bounceChain = 1;
        smashChain = 1;
        bonusTimer = 0.0f;
    }

    // manually update displays
    public void UpdateDisplay() {
        // The bonus timer is left out here because BonusTimer refreshes it every frame.
        UpdateDisplay(scoreDisplay, score);
        UpdateDisplay(smashChainDisplay, smashChain);
        UpdateDisplay(bounceChainDisplay, bounceChain);
    }

    // to destroy the leftover popups upon restarting a level
    private void ClearPointPopups() {
        if (scorePopup != null) {
            // Found by the prefab's tag, so every object sharing that tag is destroyed, popup or
            // not.
            GameObject[] popups = GameObject.FindGameObjectsWithTag(scorePopup.tag);

            foreach (GameObject obj in popups) {
                DestroyImmediate(obj);
            }
        }
    }

    // to destroy the leftover popups upon restarting a level
    private void Awake() {
        // Runs in Awake, so leftovers are removed before any Start in the scene.
        ClearPointPopups();
    }

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
        BonusTimer();
	}

    // update text displays
    private void UpdateDisplay(TextMesh display, int val) {
        if (display != null) {
            display.text = val.ToString();
            foreach (Transform child in display.transform) {
                TextMesh childDisplay = child.GetComponent<TextMesh>();
                if (childDisplay != null) {
                    UpdateDisplay(childDisplay, val);
                }
            }
        }
    }

    // update text displays
    private void UpdateDisplay(TextMesh display, float val) {
        if (display != null) {
            // Cut to 5 characters: 2.34567 shows as "2.345".
            if (val.ToString().Length >= 5) {
                display.text = val.ToString().Substring(0,5);
            }
            else {
                display.text = val.ToString();
            }
            foreach (Transform child in display.transform) {
                TextMesh childDisplay = child.GetComponent<TextMesh>();
                if (childDisplay != null) {
                    UpdateDisplay(childDisplay, val);
                }
            }
        }
    }

    /// <summary>
    /// Counts down. At or below zero it clamps to 0 and resets both chains every frame until time
    /// is added.
    /// </summary>
    private void BonusTimer() {
        if (bonusTimer > 0) {
            bonusTimer -= Time.deltaTime;
        }
        else {
            bonusTimer = 0.0f;
            smashChain = 1;
            bounceChain = 1;
            UpdateDisplay(smashChainDisplay, smashChain);
            UpdateDisplay(bounceChainDisplay, bounceChain);
        }

        UpdateDisplay(bonusTimerDisplay, bonusTimer);
    }

    private void CheckBrickMovement() {
        // Every stopCheckInterval seconds, resets the chains if every ColBrick is slower than its
        // minSpeed.
        if (stopCheckClock <= 0.0f) {
            ColBrick[] brickList = FindObjectsOfType(typeof(ColBrick)) as ColBrick[];
            bool stopCondition = true;
            stopCheckClock = stopCheckInterval;
            foreach (ColBrick brick in brickList) {
                if (brick.rigidbody.velocity.magnitude >= brick.minSpeed) {
                    Debug.Log("CHEZZOZ: " + brick.rigidbody.velocity.magnitude);
                    stopCondition = false;
                    break;
                }
            }

            if (stopCondition) {
                bounceChain = 1;
                smashChain = 1;
                UpdateDisplay(bounceChainDisplay, bounceChain);
                UpdateDisplay(smashChainDisplay, smashChain);
                UpdateDisplay(scoreDisplay, score);
            }
        }
        else {
            stopCheckClock -= Time.deltaTime;
        }
    }
}
