/*
 * Fills one square grid cell with dots, collectables and pooled special objects at random,
 * non-overlapping positions. GenerateDots builds a fixed stock of dots and collectables once, or
 * Start adopts hand-placed children when preDesigned is set. Init and Reset then reuse that stock:
 * Reset hides everything, asks GS for the level at the cell's height and shows as many items as
 * that level calls for. Every draw comes from Unity's global Random seeded from the grid seed, so
 * one seed and cell position give the same choices. Overlap is tested with 2D circle checks on the
 * whatIsDot layer, so each item is checked against what is already active.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using TMPro;

public class DotsGrid : MonoBehaviour
{
    private BodyReferences body;
    public int GridID;
    public bool preDesigned;
    public GridSpawner GS;

    public DifficultyDataBase.Levels currentLevel;

    /// <summary>
    /// Stock reused on every Reset; entries beyond the level's density stay inactive.
    /// </summary>
    List<Transform> dotsList = new List<Transform>();
    List<Transform> collectableList = new List<Transform>();
    /// <summary>
    /// Special objects borrowed from pools in the last Reset; deactivating them makes them free
    /// again in their pooler.
    /// </summary>
    List<GameObject> specialObjects = new List<GameObject>();

    public LayerMask whatIsDot;

    public GameObject startLine;
    public GameObject heightLine;
    public TextMeshPro heightTxt;

    public Transform dotParent;
    public Transform collectableParent;

    /// <summary>
    /// Seed derived in Init from the passed seed and this cell's position; it is handed to Reset.
    /// </summary>
    public int gridSeed;

    [Button(ButtonSizes.Small)]
    [PropertyTooltip("Init")]
    public void InitWithoutParameter()
    {
        // Children are destroyed from last to first so the remaining indices stay valid while
        // DestroyImmediate removes each one at once.
        for (int i = dotParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(dotParent.GetChild(i).gameObject);
        }
        for (int i = collectableParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(collectableParent.GetChild(i).gameObject);
        }
        dotsList.Clear();
        collectableList.Clear();
        // A fresh seed from GridSpawner rebuilds the stock and then lays it out, all from the
        // inspector button.
        int newSeed = GridSpawner.GetNewSeedInt();
        GenerateDots(newSeed);
        Init(newSeed);
    }
    void Start()
    {
        // preDesigned cells use their existing children as the stock instead of generating one,
        // and take dots only when GS.spawnDot is set.
        body = GS.body;

        if (preDesigned)
        {
            dotsList.Clear();
            collectableList.Clear();
            if (GS.spawnDot)
            {
                for (int i = 0; i < dotParent.childCount; i++)
                {
                    dotsList.Add(dotParent.GetChild(i));
                }
            }
            for (int i = 0; i < collectableParent.childCount; i++)
            {
                collectableList.Add(collectableParent.GetChild(i));
            }
        }
    }

    public void Init(int seed)
    {
        // The cell at the exact origin stays empty unless GS.spawnMiddleGrid is set: its stock is
        // hidden and no seed, line or layout is set up.
        if (transform.position.x == 0 && transform.position.y == 0 && !GS.spawnMiddleGrid)
        {
            if (GS.spawnDot)
            {
                for (int i = 0; i < dotsList.Count; i++)
                {
                    dotsList[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < collectableList.Count; i++)
            {
                collectableList[i].gameObject.SetActive(false);
            }

            return;
        }

        // Example: seed 7 at position (20, 40) gives 7 + 20 * 1000 + 40 = 20047, so each cell's
        // layout depends on its position.
        gridSeed = seed + Mathf.RoundToInt(transform.position.x) * 1000 + Mathf.RoundToInt(transform.position.y);

        startLine.SetActive(false);
        heightLine.SetActive(false);

        if (GS.spawnDot)
        {
            // The start line shows only on the row at height 0; other rows show a height line with
            // its number when their y exactly equals an entry of the data's height list.
            if (transform.position.y == 0)
            {
                startLine.SetActive(true);

            }
            else
            {
                float levelFound = FindLevelByHeight(transform.position.y);

                if (levelFound != -1)
                {
                    heightLine.SetActive(true);
                    heightTxt.text = levelFound.ToString();

                }
            }

        }
        Reset(gridSeed);
    }

    [Button(ButtonSizes.Small)]
    public void GenerateDots(int newSeed)
    {
        Random.InitState(newSeed);

        if (GS.spawnDot)
        {
            // Dots are created under this transform, scaled by dotScale and moved under dotParent;
            // their colour is fixed here so Dot does not pick its own on start.
            for (int i = 0; i < 20; i++)
            {
                GameObject g = Instantiate(GS.data.dotPrefab, transform);
                Dot dotComp = g.GetComponent<Dot>();
                dotComp.colorID = Random.Range(0, dotComp.randomColors.Length);
                dotComp.giveRandomColorOnStart = false;

                g.transform.localScale = new Vector3(GS.data.dotScale, GS.data.dotScale, GS.data.dotScale);

                dotsList.Add(g.transform);
                g.transform.parent = dotParent;
            }
        }
        // Each collectable stores its type index so Reset can look up its spacing; when the
        // weighted pick returns -1 nothing is created, leaving fewer than 30.
        for (int i = 0; i < 30; i++)
        {
            int typeID = PickRandomCollectableIDBySpawnWeight();

            if (typeID != -1)
            {
                GameObject g = Instantiate(GS.data.collectables[typeID], collectableParent);
                collectableList.Add(g.transform);
                g.GetComponent<Collectables>().typeID = typeID;
            }
            else
            {
                Debug.LogError("ERROR");
            }
        }

    }

    public void Reset(int newSeed)
    {
        // Reset first hides all stock and deactivates the previous special objects, so anything
        // the new level does not ask for stays hidden.
        Random.InitState(newSeed);
        if (GS.spawnDot)
        {
            for (int i = 0; i < specialObjects.Count; i++)
            {
                specialObjects[i].SetActive(false);
            }
            specialObjects.Clear();

            for (int i = 0; i < dotsList.Count; i++)
            {
                dotsList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < collectableList.Count; i++)
        {
            collectableList[i].gameObject.SetActive(false);
        }

        // When GS returns null for this height, the cell stays empty.
        currentLevel = GS.FindLevelByHeight(transform.position.y);
        if (currentLevel != null)
        {
            if (GS.spawnDot)
            {
                for (int i = 0; i < currentLevel.specialObjects.Length; i++)
                {
                    // The count includes maxDensity: min 1 and max 3 yield 1, 2 or 3 objects,
                    // because the integer Random.Range excludes its upper bound.
                    int amt = Random.Range(currentLevel.specialObjects[i].minDensity, currentLevel.specialObjects[i].maxDensity + 1);
                    for (int k = 0; k < amt; k++)
                    {
                        bool finish = false;
                        int loop = 100;
                        // A null result from the pooler skips that object.
                        GameObject specialObject = PoolingManager.instance.Poolers[currentLevel.specialObjects[i].poolerID].GetPooledObject();
                        if (specialObject != null)
                        {
                            SpecialObject _specialObject = specialObject.GetComponent<SpecialObject>();
                            var spacing = _specialObject.spacing;
                            //show random child
                            _specialObject.ShowRandomContent(newSeed);
                            while (!finish)
                            {
                                if (loop <= 0) { break; }
                                // Coordinates span from -gridSize + padding to gridSize - padding
                                // around the cell centre; gridSize 10 with padding 5 gives -5 to
                                // 5.
                                var x = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                                var y = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);

                                specialObject.transform.position = transform.position + new Vector3(x, y, 0);
                                // The object stays inactive while it is tested so its own collider
                                // is not counted; it is shown only once a free spot is found.
                                specialObject.SetActive(false);

                                if (Physics2D.OverlapCircle(specialObject.transform.position, spacing, whatIsDot) == null)
                                {
                                    finish = true;
                                    specialObjects.Add(specialObject);
                                    specialObject.SetActive(true);
                                }
                                loop--;
                            }
                            // After 100 failed tries the object is left inactive and unrecorded,
                            // so the pool can hand it out again.
                            if (loop <= 0)
                            {
                                Debug.Log("INFINITE LOOP  specialObjects");
                                specialObject.SetActive(false);
                            }
                        }
                    }
                }

                // Dots use the first dotsDensity entries of dotsList in order, each kept
                // dotSpacing away from anything already active on the whatIsDot layer.
                for (int i = 0; i < currentLevel.dotsDensity; i++)
                {
                    bool finish = false;
                    int loop = 100;

                    while (!finish)
                    {
                        if (loop <= 0) { break; }
                        var x = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                        var y = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                        // The position is set locally, but the overlap test uses the resulting
                        // world position.
                        dotsList[i].localPosition = new Vector3(x, y, 0);
                        if (Physics2D.OverlapCircle(dotsList[i].position, currentLevel.dotSpacing, whatIsDot) == null)
                        {
                            finish = true;
                            dotsList[i].gameObject.SetActive(true);
                            // chance is an integer from 1 to 99, so hasLifeTimeChance 30 gives a
                            // lifetime in 30 of 99 cases and 0 never does; the lifetime runs from
                            // minDotLifetime to maxDotLifetime - 1, and -1 is passed otherwise.
                            int chance = Random.Range(1, 100);
                            var dot = dotsList[i].GetComponent<Dot>();
                            if (chance <= currentLevel.hasLifeTimeChance)
                            {
                                dot.SetTime(Random.Range(currentLevel.minDotLifetime, currentLevel.maxDotLifetime));
                            }
                            else
                            {
                                dot.SetTime(-1);
                            }
                            dot.Reset();
                        }
                        loop--;
                    }
                    if (loop <= 0)
                    {
                        // A dot that finds no free spot in 100 tries stays hidden.
                        Debug.Log("INFINITE LOOP");
                    }
                }
            }

            // The loop runs for both spawnDot settings, and the float comparison means a density
            // of 2.5 shows three entries.
            for (int i = 0; i < currentLevel.collectableDensity; i++)
            {
                bool finish = false;
                int loop = 100;
                // The spacing is looked up by the collectable's stored type index, so
                // collectableSpacing must cover every type in the data's collectables.
                var spacing = currentLevel.collectableSpacing[collectableList[i].GetComponent<Collectables>().typeID];
                while (!finish)
                {
                    if (loop <= 0) { break; }
                    var x = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                    var y = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                    collectableList[i].localPosition = new Vector3(x, y, 0);
                    if (Physics2D.OverlapCircle(collectableList[i].position, spacing, whatIsDot) == null)
                    {
                        finish = true;
                        collectableList[i].gameObject.SetActive(true);

                    }
                    // A collectable with no free spot after 100 tries stays hidden.
                    loop--;
                }
            }
        }
    }

    /// <summary>
    /// Weighted pick: weights [3, 1, 6] sum to 10, and randomValue 0–9 maps 0–2 to type 0, 3 to
    /// type 1 and 4–9 to type 2.
    /// </summary>
    int PickRandomCollectableIDBySpawnWeight()
    {
        var sum = 0;
        for (int i = 0; i < GS.data.collectableChanceWeight.Length; i++)
        {
            sum += GS.data.collectableChanceWeight[i];
        }

        int randomValue = Random.Range(0, sum);

        int s = 0;

        int typeID;
        for (typeID = 0; typeID < GS.data.collectableChanceWeight.Length; typeID++)
        {
            if (randomValue < s + GS.data.collectableChanceWeight[typeID])
            {
                break;
            }
            s += GS.data.collectableChanceWeight[typeID];
        }

        // Reached when the weight array is empty or every weight is zero, since then no running
        // range holds randomValue.
        if (typeID == GS.data.collectableChanceWeight.Length) //Didn't get index 
            return -1;

        return typeID;
    }

    /// <summary>
    /// Returns the height entry exactly equal to h, searching from the end, or -1 when none
    /// matches; the result is the height itself, not an index.
    /// </summary>
    public float FindLevelByHeight(float h)
    {
        int i = GS.data.height.Length - 1;
        for (; i >= 0; i--)
        {
            if (GS.data.height[i] == h)
            {
                break;
            }
        }
        if (i <= -1) { return -1; }

        return GS.data.height[i];
    }
}
