/*
 * Keeps a score scaled by two chain counters and shows the values on TextMesh displays. AddPoints
 * multiplies points by bounceChain times smashChain, the Add and Subtract methods move the chains,
 * and AddToBonusTimer extends a countdown that Update runs down each frame. When the countdown is
 * used up both chains fall back to 1, so chains only build while the bonus timer is fed.
 */
using UnityEngine;

public class ScoreKeeper : MonoBehaviour {
    public TextMesh scoreDisplay; // reference to a text mesh that displays current score
    public TextMesh bonusTimerDisplay; // name says it all
    public TextMesh smashChainDisplay; // name says it all
    public TextMesh bounceChainDisplay; // name says it all

    private int score;

    private QBrick[] qBrickList; // array of currently active bricks in the game    
    private float bonusTimer; // persistent limit for chain building actions
    private int bounceChain = 1;
    private int smashChain = 1;

    private float stopCheckClock;

    public float stopCheckInterval = 2.5f;
    // use to tally up points
    public void AddPoints(int points) {
        // With bounceChain 2, smashChain 3 and 10 points the score rises by 60.
        score += bounceChain * smashChain * points;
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
        // A reduction that would bring the chain to 0 or below is skipped, not clamped: a chain of
        // 3 reduced by 5 stays 3.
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
        bonusTimer += newTime;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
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
            // Text longer than five characters is cut, not rounded: 2.34567 shows as 2.345, while
            // 12.5 shows whole.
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

    private void BonusTimer() {
        // The timer may dip below zero for one frame before being set to 0; while it stays at 0
        // the chains are reset every frame, so a chain added without feeding the timer is undone
        // on the next Update.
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

    /// <summary>
    /// Every stopCheckInterval seconds, looks for any ColBrick moving at or above its own minSpeed;
    /// if none is, both chains go back to 1 and the displays refresh.
    /// </summary>
    private void CheckBrickMovement() {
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
