/*
 * Asset holding the spawn settings that DotsGrid reads: shared sizes, prefabs and collectable
 * weights, plus per-height Levels that set how many dots, collectables and special objects a grid
 * cell shows and how far apart they sit.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "DifficultyDataBase", menuName = "DifficultyDataBase")]
public class DifficultyDataBase : ScriptableObject 
{
    [Header("Settings")]
    public float gridSize;
    public float dotScale;
    public float collectableScale;
    public GameObject dotPrefab;
    public GameObject[] collectables;
    [Header("Set weight for spawn probability")]
    public int[] collectableChanceWeight;

    [Header("For height distance, use 2 * grid size as difference")]
    public Levels[] levels;

    [Header("HeightLine levels")]
    public float[] height;

    /// <summary>
    /// Keeps items clear of the cell border, since positions are drawn within gridSize minus
    /// padding of the cell centre.
    /// </summary>
    public float padding =5;
    [System.Serializable]
    public class Levels
    {
        [FoldoutGroup("$Label")]
        public float height;
        [FoldoutGroup("$Label")]
        public int dotsDensity;

        [FoldoutGroup("$Label")]
        public float dotSpacing;

        [FoldoutGroup("$Label")]
        [Range(0, 100)]
        public float hasLifeTimeChance;

        [FoldoutGroup("$Label")]
        public int minDotLifetime;

        [FoldoutGroup("$Label")]
        public int maxDotLifetime;

        [FoldoutGroup("$Label")]
        public float collectableDensity;

        [FoldoutGroup("$Label")]
        public float[] collectableSpacing;

        [FoldoutGroup("$Label")]
        public SpecialObjects[] specialObjects;

        [FoldoutGroup("$Label")]
        public string Label { get { return "Height level : " + height.ToString(); } }
    }

    [System.Serializable]
    public class SpecialObjects
    {
        public int poolerID;
        public int minDensity;
        public int maxDensity;
    }
}
