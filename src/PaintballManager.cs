/*
 * Builds and runs the grid of stuck paintballs: Init either reads a puzzle level from a Resources
 * binary or spawns random rows whose count and shot limit depend on difficulty. Rows hold
 * ballsPerRow balls spaced ballOffset apart, 0.275 apart vertically, with odd rows shifted 0.1375
 * right. StickPaintball snaps each landed ball onto that lattice and runs the match and danger
 * checks. MoveDown adds a top row, tweens the board down one row, then ResetPosition moves the
 * board back to y = 0 and counts rowsMoved, which StickPaintball needs for row parity. In Puzzle
 * mode remainingColors holds one entry per grid ball and drives both the launcher palette and the
 * win check.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class PaintballManager : MonoBehaviour {
    /// <summary>
    /// A level asset's first 72 bytes must match these two strings as text, or LoadPuzzleLevel
    /// rejects the level and places nothing.
    /// </summary>
    private static readonly string g_DuplicateAuthoringGUID = "C0F93E60-ADEF-4CC1-8004-037B30667BDF";
    private static readonly string g_BuildGUID = "30B9C39A-DE75-40F4-B5DE-E0F55B88D048";

    public static PaintballManager instance;

    private Transform thisTransform;
    /// <summary>
    /// Layer index resolved in Init; every grid ball gets it, and OverlapPoint in StickPaintball
    /// and the filter in AnimateGameBoard rely on it.
    /// </summary>
    private int stuckLayer;

    public int ballsPerRow = 12;
    public float ballOffset = 0.3f;
    /// <summary>
    /// X of column 0 when spawning rows; no code in this class assigns it, so it stays 0.
    /// </summary>
    private float minX;

    /// <summary>
    /// Number of finished MoveDown animations; StickPaintball uses it to turn a ball's local y back
    /// into a row index for the odd-row offset.
    /// </summary>
    private int rowsMoved;
    /// <summary>
    /// Row counter whose parity picks the 0.1375 odd-row shift; Init resets it to 0, and each
    /// AddRowTopInstant increments it.
    /// </summary>
    private int rowNumber;

    public int paintballsStuck;
    /// <summary>
    /// Ball tested by CheckForDanger; replaced as rows spawn and whenever a stuck ball sits lower
    /// in local y.
    /// </summary>
    private Paintball lowestPaintball;

    /// <summary>
    /// Puzzle only: one entry per ball in the grid, duplicates kept, so removing one ball removes
    /// just one entry of its color.
    /// </summary>
    private List<PaintColor> remainingColors = new List<PaintColor>();

    public Material grayPaintball;
    /// <summary>
    /// Pool GetRandomPaintball draws from; on Hard it is the paintballPrefabs array itself.
    /// </summary>
    private GameObject[] availablePaintballPrefabs;
    public GameObject[] paintballPrefabs;

    public ShotCounter shotCounter;
    public PaintballLauncher launcher;

    void Awake() {
        instance = this;
        thisTransform = transform;

        // Init needs thisTransform, so it runs only after the cached transform is set.
        Init();
    }

    void Init() {
        stuckLayer = LayerMask.NameToLayer("PaintballStuck");
        if(GameInfo.instance.gameType == GameType.Puzzle) {
            // Puzzle levels start with every prefab available, then the palette is narrowed to the
            // colors the level actually placed.
            SetAvailableColors(GameDifficulty.Hard);
            LoadPuzzleLevel(GameInfo.instance.puzzleLevel);
            SetAvailableColors(remainingColors);
        } else {
            SetAvailableColors(GameInfo.instance.gameDifficulty);
            // Only this first row is anchored; rows added by the loop below are not.
            AddRowInstant();

            foreach(Paintball p in GetComponentsInChildren<Paintball>()) {
                p.isAnchored = true;
            }

            // Total rows equal numRowsAbove, because one row already exists: Easy gives 7 rows and
            // 12 shots, Medium 8 and 8, Hard 10 and 4.
            int numRowsAbove = 0;
            switch (GameInfo.instance.gameDifficulty) {
                case GameDifficulty.Easy:
                numRowsAbove = 7;
                shotCounter.SetShotsRemaining(12);
                break;
                case GameDifficulty.Medium:
                numRowsAbove = 8;
                shotCounter.SetShotsRemaining(8);
                break;
                case GameDifficulty.Hard:
                numRowsAbove = 10;
                shotCounter.SetShotsRemaining(4);
                break;
            }
            for (int i = 0; i < numRowsAbove - 1; i++) {
                AddRowInstant();
            }
        }

        // With rowNumber back at 0, the first AddRowTopInstant uses row 1, so the new top row is
        // offset relative to the even row below it.
        rowNumber = 0;

        // Connections are built only once every ball exists, so each ball can find all its
        // neighbours.
        foreach(Paintball p in GetComponentsInChildren<Paintball>()) {
            p.CreateConnections();
        }

        // RemoveLoadingScreen also starts the idle hint coroutine.
        Invoke("RemoveLoadingScreen", 0.1f);
    }
    /// <summary>
    /// Fixed layout: 36 + 36 header bytes, three 8-byte star scores, an 8-byte shot count, then 120
    /// one-digit prefab ids for 10 rows of 12, 224 bytes in all.
    /// </summary>
    void LoadPuzzleLevel(int level) {
        string levelPath = "Levels/Level" + level.ToString();
        TextAsset levelAsset = Resources.Load(levelPath) as TextAsset;
        // A missing level asset returns silently with an empty grid and empty remainingColors.
        if(levelAsset == null) {
            return;
        }

        bool success = false;
        byte[] guidDupBytes = new byte[36];
        byte[] guidBuildBytes = new byte[36];
        byte[] star1ScoreBytes = new byte[8];
        byte[] star2ScoreBytes = new byte[8];
        byte[] star3ScoreBytes = new byte[8];
        byte[] numPlayerShotsBytes = new byte[8];
        // 12 columns by 10 rows, one ASCII digit per ball.
        int paintballLayoutSize = 12 * 10;
        byte[] paintballLayoutBytes = new byte[paintballLayoutSize];
        // Array.Copy throws when the asset is shorter than the fixed layout; the catch below then
        // logs and returns to the main menu.
        try {
            int index = 0;
            Array.Copy(levelAsset.bytes, index, guidDupBytes, 0, guidDupBytes.Length);
            index += guidDupBytes.Length;

            Array.Copy(levelAsset.bytes, index, guidBuildBytes, 0, guidBuildBytes.Length);
            index += guidBuildBytes.Length;

            Array.Copy(levelAsset.bytes, index, star1ScoreBytes, 0, star1ScoreBytes.Length);
            index += star1ScoreBytes.Length;

            Array.Copy(levelAsset.bytes, index, star2ScoreBytes, 0, star2ScoreBytes.Length);
            index += star2ScoreBytes.Length;

            Array.Copy(levelAsset.bytes, index, star3ScoreBytes, 0, star3ScoreBytes.Length);
            index += star3ScoreBytes.Length;

            Array.Copy(levelAsset.bytes, index, numPlayerShotsBytes, 0, numPlayerShotsBytes.Length);
            index += numPlayerShotsBytes.Length;

            Array.Copy(levelAsset.bytes, index, paintballLayoutBytes, 0, paintballLayoutBytes.Length);
            index += paintballLayoutBytes.Length;

            // Headers are compared as text decoded with Encoding.Default; a mismatch logs an error
            // and returns before anything is placed.
            String dupGUID = Encoding.Default.GetString(guidDupBytes);
            if(dupGUID.CompareTo(g_DuplicateAuthoringGUID) != 0) {
                Debug.LogError("Authoring GUID is incorrect");
                return;
            }

            String buildGUID = Encoding.Default.GetString(guidBuildBytes);
            if(buildGUID.CompareTo(g_BuildGUID) != 0) {
                Debug.LogError("Build GUID is incorrect");
                return;
            }

            success = true;
        }catch (Exception e) {
            Debug.Log(e.Message);
            Debug.Log("File " + levelPath + " not found!");
            Application.LoadLevel("Main Menu");
        }

        // Load a successfully read level
        if(success) {
            // Load score targets
            GameManager gameManager = GameManager.instance;
            try {
                // Each 8-byte field goes through int.Parse, which accepts leading or trailing
                // spaces, so "    1500" reads as 1500; non-numeric text throws into the catch
                // below, and the shot counter is then left unset.
                gameManager.star1Score = int.Parse(Encoding.Default.GetString(star1ScoreBytes));
                gameManager.star2Score = int.Parse(Encoding.Default.GetString(star2ScoreBytes));
                gameManager.star3Score = int.Parse(Encoding.Default.GetString(star3ScoreBytes));

                gameManager.numPlayerShots = int.Parse(Encoding.Default.GetString(numPlayerShotsBytes));

                // Load the paintball layout
                String paintballLayoutString = Encoding.Default.GetString(paintballLayoutBytes);
                int paintballLayoutIndex = 0;
                // Digit d picks paintballPrefabs[d - 1]; a digit out of range throws, and any
                // balls placed so far stay in the grid.
                for(int r = 0; r < 10; r++) {
                    for (int c = 0; c < 12; c++) {
                        String paintball = paintballLayoutString.Substring(paintballLayoutIndex, 1);
                        GameObject newPB = Instantiate(
                                GetPuzzlePaintball(int.Parse(paintball)),
                                new Vector3(minX + c * ballOffset + (rowNumber % 2 == 0 ? 0f : 0.1375f), thisTransform.position.y + rowNumber * -0.275f, 0f),
                                Quaternion.identity) as GameObject;
                        newPB.transform.parent = thisTransform;
                        newPB.layer = stuckLayer;
                        newPB.tag = "PaintballStuck";
                        Paintball newPBScript = newPB.GetComponent<Paintball>();
                        if(r == 0) {
                            newPBScript.isAnchored = true;
                        }
                        // Every placed ball adds its color, so the list's count equals the ball
                        // count.
                        remainingColors.Add(newPBScript.color);
                        lowestPaintball = newPBScript;
                        paintballLayoutIndex = paintballLayoutIndex + 1;
                    }
                    rowNumber++;
                }
                rowNumber = 0;
            } catch (Exception e) {
                Debug.LogError(e.Message);
                return;
            }
            shotCounter.SetShotsRemaining(gameManager.numPlayerShots);
        }
    }

    /// <summary>
    /// Level files use 1-based ids, so 1 selects the first prefab.
    /// </summary>
    GameObject GetPuzzlePaintball(int puzzleID) {
        return paintballPrefabs[puzzleID - 1];
    }

    void RemoveLoadingScreen() {
        SceneManager.instance.RemoveLoadScreen();
        StartCoroutine("AnimateGameBoard");
    }

    /// <summary>
    /// Duplicates are dropped, then prefabs are copied in paintballPrefabs order: [Red, Blue, Red]
    /// yields a two-slot array holding the Red and Blue prefabs.
    /// </summary>
    void SetAvailableColors(List<PaintColor> remainingColors) {
        List<PaintColor> noRepeats = new List<PaintColor>();
        foreach(PaintColor p in remainingColors) {
            if(!noRepeats.Contains(p)) {
                noRepeats.Add(p);
            }
        }
        availablePaintballPrefabs = new GameObject[noRepeats.Count];
        int currIndex = 0;
        for(int i = 0; i < paintballPrefabs.Length; i++) {
            Paintball currPB = paintballPrefabs[i].GetComponent<Paintball>();
            if(noRepeats.Contains(currPB.color)) {
                availablePaintballPrefabs[currIndex] = paintballPrefabs[i];
                currIndex++;
            }
        }
    }
    /// <summary>
    /// Easy keeps five named colors and Medium seven, each in arrays sized to those counts; any
    /// other value leaves the pool as it was.
    /// </summary>
    void SetAvailableColors(GameDifficulty difficulty) {
        if(difficulty == GameDifficulty.Easy) {
            availablePaintballPrefabs = new GameObject[5];
            int currIndex = 0;
            for(int i = 0; i < paintballPrefabs.Length; i++) {
                Paintball currPB = paintballPrefabs[i].GetComponent<Paintball>();
                if(currPB.color == PaintColor.Red || currPB.color == PaintColor.Blue || currPB.color == PaintColor.Green || currPB.color == PaintColor.Pink || currPB.color == PaintColor.Orange) {
                    availablePaintballPrefabs[currIndex] = paintballPrefabs[i];
                    currIndex++;
                }
            }
        } else if(difficulty == GameDifficulty.Medium) {
            availablePaintballPrefabs = new GameObject[7];
            int currIndex = 0;
            for(int i = 0; i < paintballPrefabs.Length; i++) {
                Paintball currPB = paintballPrefabs[i].GetComponent<Paintball>();
                if(currPB.color == PaintColor.Red || currPB.color == PaintColor.Aqua || currPB.color == PaintColor.Green || currPB.color == PaintColor.Purple || currPB.color == PaintColor.Orange || currPB.color == PaintColor.Yellow || currPB.color == PaintColor.Pink) {
                    availablePaintballPrefabs[currIndex] = paintballPrefabs[i];
                    currIndex++;
                }
            }
        } else if(difficulty == GameDifficulty.Hard) {
            availablePaintballPrefabs = paintballPrefabs;
        }
    }
    void AddRowInstant() {
        for(int i = 0; i < ballsPerRow; i++) {
            // Row 3 is odd, so column 0 lands at x = 0.1375 and y = board y - 0.825.
            GameObject newPB = Instantiate(GetRandomPaintball(), new Vector3(minX + i * ballOffset + (rowNumber % 2 == 0 ? 0f : 0.1375f), thisTransform.position.y + rowNumber * -0.275f, 0f), Quaternion.identity) as GameObject;
            newPB.transform.parent = thisTransform;
            newPB.layer = stuckLayer;
            newPB.tag = "PaintballStuck";
            lowestPaintball = newPB.GetComponent<Paintball>();
        }
        rowNumber++;
    }

    /// <summary>
    /// Anchoring moves to the new top row: every existing ball is un-anchored first, then each new
    /// ball is anchored and connected.
    /// </summary>
    void AddRowTopInstant() {
        foreach(Paintball pb in GetComponentsInChildren<Paintball>()) {
            pb.isAnchored = false;
        }
        rowNumber++;
        for(int i = 0; i < ballsPerRow; i++) {
            // New balls sit one row spacing above the board's y; MoveDown then slides the whole
            // board down one row.
            GameObject newPB = Instantiate(GetRandomPaintball(), new Vector3(minX + i * ballOffset + (rowNumber % 2 == 0 ? 0f : 0.1375f), thisTransform.position.y + 0.275f, 0f), Quaternion.identity) as GameObject;
            newPB.transform.parent = thisTransform;
            newPB.layer = stuckLayer;
            newPB.tag = "PaintballStuck";
            Paintball newPBScript = newPB.GetComponent<Paintball>();

            newPBScript.isAnchored = true;
            newPBScript.CreateConnections(true);
        }
    }

    public GameObject GetRandomPaintball() {
        if(availablePaintballPrefabs.Length == 0) {
            return null;
        }
        // The int overload of Random.Range excludes its upper bound, so every index from 0 to
        // Length - 1 can be picked.
        return availablePaintballPrefabs[UnityEngine.Random.Range(0, availablePaintballPrefabs.Length)];
    }

    public void StickPaintball(Paintball paintball) {
        paintballsStuck++;
        // Restarting the coroutine resets its 8-second idle wait.
        StopCoroutine("AnimateGameBoard");
        StartCoroutine("AnimateGameBoard");
        // Removing the rigidbody stops physics from moving the ball before it is snapped.
        Destroy(paintball.rigidbody2D);
        paintball.gameObject.layer = stuckLayer;
        paintball.gameObject.tag = "PaintballStuck";
        paintball.transform.parent = thisTransform;
        float y = paintball.transform.localPosition.y;
        float x = paintball.transform.position.x;

        // Round y
        y = (int)(Mathf.Abs(y) / 0.275f + 0.75f);
        y *= -0.275f;

        // Find row number
        int currentRow = Mathf.RoundToInt(Mathf.Abs(y - rowsMoved * 0.275f) / 0.275f);

        // Adjust y
        y = y + thisTransform.position.y;

        // Round x
        if(currentRow % 2 == 0) {
            x	= (int)((x) / ballOffset + 0.5f);
            x *= ballOffset;
        } else {
            x = (int)((x) / ballOffset + 0.5f);
            x *= ballOffset;
            if(x > paintball.transform.position.x) {
                x -= 0.1375f;
                if(x < 0) {
                    x = 0.1375f;
                }
            } else {
                x += 0.1375f;
            }
        }

        // Odd rows get 0.1375 more room at the right edge, matching their offset.
        x = Mathf.Clamp(x, 0, (currentRow % 2 == 0 ? 3.025f : 3.1625f));

        // The ball's own collider is off so OverlapPoint cannot report the ball itself.
        paintball.collider2D.enabled = false;
        Collider2D overlap = Physics2D.OverlapPoint(new Vector2(x, y), 1 << stuckLayer);
        if(overlap != null && overlap != collider2D) {
            // When the slot is taken, the ball moves down a row and half a step toward the middle
            // of the board.
            y -= 0.275f;
            if(x < 1.5f) {
                x += 0.1375f;
            } else {
                x -= 0.1375f;
            }
        }
        paintball.collider2D.enabled = true;

        paintball.transform.position = new Vector3(x, y, 0f);
        paintball.CreateConnections(true);

        // Bombs skip the match check and never become lowestPaintball.
        if(!paintball.isBomb) {
            if(!paintball.CheckConnections()) {
                paintball.GrowthEffect(true);

                // In Puzzle mode the ball's color enters remainingColors and the palette is
                // rebuilt from it.
                if(GameInfo.instance.gameType == GameType.Puzzle) {
                    remainingColors.Add(paintball.color);
                    SetAvailableColors(remainingColors);
                }
            }
            if(lowestPaintball == null || paintball.transform.localPosition.y < lowestPaintball.transform.localPosition.y) {
                lowestPaintball = paintball;
            }
        }

        CheckForDanger();


    }

    /// <summary>
    /// Warns only while the lowest ball's world y is between -6.7 and -6.5; the first warning per
    /// game type opens the dialog and stores a PlayerPrefs flag, and later ones only show a label.
    /// </summary>
    void CheckForDanger() {
        if(GameInfo.instance.gameType == GameType.Puzzle) {
			return;
		}

        if(lowestPaintball == null) {
            return;
        }

        if(lowestPaintball.transform.position.y < -6.5f) {
            if(lowestPaintball.transform.position.y > -6.7f) {
                if(PlayerPrefs.GetInt("Danger " + GameInfo.instance.gameType.ToString()) == 0) {
                    PlayerPrefs.SetInt("Danger " + GameInfo.instance.gameType.ToString(), 1);
                    InGameMenuManager.instance.OpenDanger();
                    CongratulatoryTextManager.instance.DangerDialogShown();
                } else {
                    CongratulatoryTextManager.instance.ShowDangerLabel();
                }
            }
        }
    }

    /// <summary>
    /// Each removed ball drops one entry of its color; when the list empties it is rebuilt from
    /// stuck non-bomb balls other than this one, and the puzzle is won only if none remain.
    /// </summary>
    public void RemovePaintball(Paintball paintball) {
        if(GameInfo.instance.gameType != GameType.Puzzle)
			return;

		remainingColors.Remove(paintball.color);
		if(remainingColors.Count == 0) {
			foreach(Paintball p in FindObjectsOfType(typeof(Paintball))) {
				if(p.tag == "PaintballStuck" && p != paintball && !p.isBomb) {
					remainingColors.Add(p.color);
				}
			}
		}
		SetAvailableColors(remainingColors);

		if(remainingColors.Count <= 0) {
			GameManager.instance.WinPuzzle();
		}
    }

    public void MoveDown() {
        AddRowTopInstant();
        // The board tweens down 0.275 over 0.5 seconds, and ResetPosition runs once it finishes.
        LeanTween.moveY(gameObject, thisTransform.position.y - 0.275f, 0.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(ResetPosition);
    }

    /// <summary>
    /// Children are detached so moving the board to y = 0 leaves every ball at its world position;
    /// reparenting then lowers their local y by the distance moved.
    /// </summary>
    void ResetPosition() {
        List<Transform> childTransforms = new List<Transform>();
		for(int i=0; i<thisTransform.childCount; i++) {
			childTransforms.Add(thisTransform.GetChild(i));
		}
		thisTransform.DetachChildren();
        thisTransform.position = new Vector3(thisTransform.position.x, 0f, 0f);
		for(int i=0; i<childTransforms.Count; i++) {
			childTransforms[i].parent = thisTransform;
		}
        rowsMoved++;
    }

    public void FreezePaintballs() {
        lowestPaintball.Freeze(true);
        SplatterManager.instance.RemoveAll();
    }

    /// <summary>
    /// Gives an idle hint: after 8 seconds it gathers one ball per group of the launcher's current
    /// color, yielding a frame per ball to spread the work, then animates each 2 seconds apart and
    /// repeats after 5 seconds.
    /// </summary>
    IEnumerator AnimateGameBoard() {
        yield return new WaitForSeconds(8f);

        Paintball[] paintballs = FindObjectsOfType<Paintball>();
        List<Paintball> connections = new List<Paintball>();
        yield return null;
        foreach(Paintball p in paintballs) {
            if(p.gameObject.layer != stuckLayer) {
                continue;
            }
            // The launcher color is read only here, so a later color change needs
            // ResetAnimateGameBoard to refresh the hints.
            if(p.color == launcher.GetColor() && !p.HasConnections(connections)) {
                connections.Add(p);
            }
            yield return null;
        }
        while(true) {
            foreach(Paintball p in connections) {
                p.Animate();
                yield return new WaitForSeconds(2f);
            }
            yield return new WaitForSeconds(5f);
        }
    }

    public void ResetAnimateGameBoard() {
        StopCoroutine("AnimateGameBoard");
        StartCoroutine("AnimateGameBoard");
    }
}
