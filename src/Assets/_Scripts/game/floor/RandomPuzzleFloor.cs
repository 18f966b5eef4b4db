using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// Floor made of randomly chosen puzzle pieces laid left to right between _minX and _maxX. The same
/// seed and settings always give the same layout.
/// </summary>
public class RandomPuzzleFloor : Floor
{
    private const int _MAX_Y = 0;
    private const float _BOTTOM_PART_Y_OFFSET = 3;

    private int _seed;
    public float puzzleHeight;
    public float gapChance;
    public int minY;
    private string[] _floorResources;
    private int _minX = -3, _maxX = 3; 
    
    public RandomPuzzleFloor(int seedIn, float height, float gapChanceIn, int minYIn, int floorWidthIn, GameObject startParent = null) : base(startParent)
    {
        seed = seedIn;
        puzzleHeight = height;
        gapChance = gapChanceIn;
        minY = minYIn;
        floorWidth = floorWidthIn;
        _floorResources = new string[] { "FLOOR_PUZZLE_PIECE_01", "FLOOR_PUZZLE_PIECE_02", "FLOOR_PUZZLE_PIECE_03" };
    }

    public int seed
    {
        get
        {
            return _seed;
        }
        set
        {
            _SetSeed(value);
        }
    }

    public int floorWidth
    {
        get
        {
            return _maxX - _minX;
        }
        set
        {
            _SetFloorWidth(value);
        }
    }

    protected override void _Init()
    {
        _GenerateFloor();
        base._Init();
    }

    private void _ReplaceFloor()
    {
        // Colliders are unregistered before their objects go. DestroyImmediate is used so the old
        // "Collider" child is gone before _UpdateColliders looks it up by name again.
        if (_gameObject.transform.childCount > 0) {
            _ClearColliders();
            GameObject[] temp = WBTools.GetChildGameObjects(_gameObject);
            foreach (GameObject go in temp) {
                GameObject.DestroyImmediate(go);
            }
        }

        _GenerateFloor();
        _UpdateColliders();
    }

    private void _GenerateFloor()
    {
        //Special case for when input is invalid
        if (_seed == 0)
        {
            return;
        }

        System.Random rand = new System.Random(seed);
        GameObject colliderObject = new GameObject();
        colliderObject.name = "Collider";
        colliderObject.transform.parent = _gameObject.transform;
        colliderObject.transform.localPosition = Vector3.zero;

        bool placedAtMaxHeight = false;

        // The cursor advances by each piece's width, or by 1 for a gap. The 0.1 margin absorbs
        // float error in the widths.
        for (float i = _minX; i < _maxX - 0.1f;)
        {
            // rand.Next(100) is 0..99. With gapChance 0.25 a piece is placed on 26..99, 74% of the
            // time. Near the right edge a piece is forced if none has reached max height yet.
            if (rand.Next(100) > (100 * gapChance) || (i + 1.1 >= _maxX && !placedAtMaxHeight))
            {
                GameObject makeObj = null;
                string resource;
                float currentX = i;
                Bounds bounds;
                Vector3 extent;

                // Re-rolls the piece until it ends before _maxX + 0.9. Rejected instances are
                // destroyed at once so they never get colliders.
                do {
                    if (makeObj != null) {
                        GameObject.DestroyImmediate(makeObj);
                        makeObj = null;
                    }
                    resource = _floorResources[rand.Next(0, _floorResources.Length)];
                    makeObj = Singleton<ResourceManager>.instance.InstantiateByName(resource);
                    makeObj.transform.parent = colliderObject.transform;

                    currentX = i;
                    bounds = makeObj.GetComponentInChildren<Collider2D>().bounds;
                    extent = bounds.extents;
                } while (currentX + (extent.x * 2) >= _maxX + 0.9f);

                // The upper bound of Next is exclusive, so yPos is in minY.._MAX_Y inclusive. minY
                // should be at most 0.
                int yPos = rand.Next(minY, _MAX_Y + 1);

                // Guarantees at least one piece at full height among the last pieces.
                if (i + 2.1 >= _maxX && !placedAtMaxHeight)
                {
                    yPos = _MAX_Y;
                }

                if (yPos == _MAX_Y)
                {
                    placedAtMaxHeight = true;
                }

                makeObj.transform.localPosition = new Vector3(i, yPos);

                // The bottom part is parented to the piece. Example: puzzleHeight 5 and yPos -2
                // give local y -5 + 2 + 3 = 0.
                Singleton<ResourceManager>.instance.InstantiateByName(resource + "_FLOOR_PUZZLE_BOTTOM", new Vector3(0, -puzzleHeight - yPos + _BOTTOM_PART_Y_OFFSET, 0), makeObj);

                
                i += makeObj.GetComponentInChildren<Collider2D>().bounds.extents.x * 2;
            }
            else
            {
                i++;
            }
        }

        WBTools.SetLayerRecursively(colliderObject, _gameObject.layer, WBTools.LayerType.ANY);
    }

    private void _SetSeed(int value)
    {
        if (value != _seed && value != 0)
        {
            _seed = value;
            if (hasGameObject) {
                _ReplaceFloor();
            }
        }
    }
    
    private void _SetFloorWidth(int value)
    {
        // Example: width 7 gives _minX -4 and _maxX 3, and the getter returns 7. Width 6 gives -3
        // and 3. Changing the width does not rebuild an existing floor.
        _minX = Mathf.FloorToInt(-value / 2f);
        _maxX = Mathf.FloorToInt(value / 2f);
    }
}
