using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a 3 x 3 block of map tiles around the climbing body. When the body leaves the middle
/// tile, the tiles left behind move ahead of it and are laid out again.
/// </summary>
public class GridSpawner : MonoBehaviour
{
    public BodyReferences body;
    public DifficultyDataBase data;
    public DotsGrid tilePrefab;
    public bool spawnDot = true;
    public bool spawnMiddleGrid;

    private List<DotsGrid> tiles = new List<DotsGrid>();
    private Vector3 middle;
    private int seed;

    void Start()
    {
        seed = GetNewSeedInt();
        middle = TileAt(body.transform.position);
        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                DotsGrid tile = Instantiate(tilePrefab, transform);
                tile.GS = this;
                tile.transform.position = middle + new Vector3(x, y, 0) * Step;
                tile.GenerateDots(seed);
                tile.Init(seed);
                tiles.Add(tile);
            }
        }
    }

    void Update()
    {
        Vector3 newMiddle = TileAt(body.transform.position);
        if (newMiddle == middle) return;
        middle = newMiddle;
        foreach (DotsGrid tile in tiles)
        {
            Vector3 offset = tile.transform.position - middle;
            Vector3 moved = tile.transform.position + new Vector3(Wrap(offset.x), Wrap(offset.y), 0);
            if (moved != tile.transform.position)
            {
                tile.transform.position = moved;
                tile.Init(seed);
            }
        }
    }

    /// <summary>
    /// Tiles are 2 x gridSize apart.
    /// </summary>
    float Step
    {
        get { return 2 * data.gridSize; }
    }

    Vector3 TileAt(Vector3 position)
    {
        return new Vector3(Mathf.RoundToInt(position.x / Step) * Step, Mathf.RoundToInt(position.y / Step) * Step, 0);
    }

    // A tile more than one step from the middle jumps three steps to the other side.
    float Wrap(float offset)
    {
        if (offset > Step * 1.5f) return -3 * Step;
        if (offset < -Step * 1.5f) return 3 * Step;
        return 0;
    }

    /// <summary>
    /// The highest level whose height is not above h; null below them all.
    /// </summary>
    public DifficultyDataBase.Levels FindLevelByHeight(float h)
    {
        DifficultyDataBase.Levels found = null;
        foreach (DifficultyDataBase.Levels level in data.levels)
        {
            if (level.height <= h && (found == null || level.height > found.height)) found = level;
        }
        return found;
    }

    public static int GetNewSeedInt()
    {
        return new System.Random().Next();
    }
}
