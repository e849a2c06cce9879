/*
 * Holds one grid cell's color key, shape key, ID and touched state, and assigns its look from
 * Grid's lookups on activation. Setting Color or Shape immediately recolors or re-sprites the
 * renderers through Grid.instance.
 */
using UnityEngine;

public class GridTile : MonoBehaviour
{
    public SpriteRenderer TileShape, TileBody, IndicatorColor;
    public GameObject Indicator;
    public Animator TileAnimator;
    public BoxCollider2D TileBoxCollider;
    public int id;
    public bool touched;
    public string color, shape;

    void OnEnable()
    {
        // Skipped after a pause so a re-enabled tile keeps its earlier color and shape.
        if (!Grid.instance.WasPaused)
        {
            if (GameControls.MultiPlayer)
            {
                // Entry 0 of the round's data for this ID is the color key and entry 1 is the
                // shape key.
                Color = GameSettings.instance.CurrentMPround.GridTiles[id][0];
                Shape = GameSettings.instance.CurrentMPround.GridTiles[id][1];
            }
            else
            {
                Color = Grid.instance.getRndColorString();
                Shape = Grid.instance.getRndShapeString();
            }
        }
        // Every activation re-enables the collider, so callers that want it off must disable it
        // afterwards.
        GetComponent<BoxCollider2D>().enabled = true;
        if (touched)
        {
            TileAnimator.Play("CorrectNew");
        }
    }

    public int ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    public bool Touched
    {
        get
        {
            return touched;
        }
        set
        {
            touched = value;
        }
    }

    public string Color
    {
        get
        {
            return color;
        }
        set
        {
            color = value;
            // The key must exist in Grid's colorDict or the lookup throws.
            TileBody.color = Grid.instance.getColor(color);
        }
    }

    public string Shape
    {
        get
        {
            return shape;
        }
        set
        {
            shape = value;
            TileShape.sprite = Grid.instance.getShape(shape);
        }
    }

    /// <summary>
    /// Scales the shape and body renderers only, leaving the tile's own transform and the indicator
    /// unchanged.
    /// </summary>
    public float ElementsScale
    {
        set
        {
            TileShape.transform.localScale = new Vector3(value, value, value);
            TileBody.transform.localScale = new Vector3(value, value, value);
        }
    }

    public void setScale(float n)
    {
        transform.localScale = new Vector3(n, n, n);
    }

    /// <summary>
    /// Uses the same -1 marker that Grid's GetTileBy methods treat as already taken.
    /// </summary>
    public void disableTile()
    {
        id = -1;
    }
}
