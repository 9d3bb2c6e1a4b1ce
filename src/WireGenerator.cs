/*
 * Builds a grid of wire tiles on Start. Generate fills a width-by-height array of WireSprite
 * cells, and Spawn then instantiates one prefab per cell from Resources. Border cells are created
 * fully linked. Interior cells are filled row by row from the top left, and each copies its up and
 * left links from neighbours already filled. Its right and down links are copied from a neighbour
 * that exists, or otherwise chosen at random. Spawn builds each interior prefab name from the
 * cell's links, then surrounds the interior with edge and corner prefabs.
 */
using UnityEngine;

public enum WireSpriteLocation
{
    LeftUp,
    LeftDown,
    RightUp,
    RightDown
}

/// <summary>
/// One grid cell: the directions it links to, whether it was forced to link every way, and loc, a
/// quadrant tag taken from x and y parity.
/// </summary>
public class WireSprite
{
    public WireSpriteLocation loc;

    public bool left, right, up, down, all;

    /// <summary>
    /// Leaves every link false and loc at LeftUp, the enum's zero value, until CheckNextDoor fills
    /// the cell in.
    /// </summary>
    public WireSprite()
    {

    }

    public WireSprite(WireSpriteLocation _loc, bool _left, bool _right, bool _up, bool _down)
    {
        loc = _loc;

        left = _left;
        right = _right;
        up = _up;
        down = _down;
    }
}

public class WireGenerator : MonoBehaviour
{
    /// <summary>
    /// Indexed [x, y], and y grows downward on screen, because Spawn places row y at -y * ySize.
    /// </summary>
    private WireSprite[,] maze;
    private int width = 20;
    private int height = 20;

    private float xSize = 0.5f;
    private float ySize = 0.5f;

    private void Start()
    {
        maze = new WireSprite[width, height];

        Generate();
        Spawn();
    }

    private void Spawn()
    {
        //instantiate main maze
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                //search direction
                string spriteName = "_";

                // Letters are appended in a fixed U, R, D, L order, so a cell linked up and left
                // becomes "_UL" and loads SpritePrefabs/_UL.
                if (maze[x, y].up)
                {
                    spriteName += "U";
                }

                if (maze[x, y].right)
                {
                    spriteName += "R";
                }

                if (maze[x, y].down)
                {
                    spriteName += "D";
                }

                if (maze[x, y].left)
                {
                    spriteName += "L";
                }

                // A forced cell replaces the name with _F_0 or _F_1, since the integer
                // Random.Range(0, 2) returns only 0 or 1.
                if (maze[x, y].all)
                {
                    spriteName = "_F_" + Random.Range(0, 2);
                }

                // Border cells get no prefab here; the loops below place edge and corner prefabs
                // at those positions instead.
                if (x != 0 && y != 0 && x != width - 1 && y != height - 1)
                {
                    GameObject tile = Instantiate(Resources.Load("SpritePrefabs/" + spriteName)) as GameObject;
                    tile.transform.position = new Vector2(x * xSize, y * -ySize);
                }
            }
        }

        // Covers only rows 1 to height-2; the four corner positions are filled by the Empty
        // prefabs at the end.
        for (int y = 1; y < height - 1; y++)
        {
            GameObject tile = Instantiate(Resources.Load("SpritePrefabs/Corner_L")) as GameObject;
            tile.transform.position = new Vector2(0, y * -ySize);
        }

        for (int y = 1; y < height - 1; y++)
        {
            GameObject tile = Instantiate(Resources.Load("SpritePrefabs/Corner_R")) as GameObject;
            tile.transform.position = new Vector2((width - 1) * xSize, y * -ySize);
        }

        for (int x = 1; x < width - 1; x++)
        {
            GameObject tile = Instantiate(Resources.Load("SpritePrefabs/Corner_U")) as GameObject;
            tile.transform.position = new Vector2(x * xSize, 0);
        }

        for (int x = 1; x < width - 1; x++)
        {
            GameObject tile = Instantiate(Resources.Load("SpritePrefabs/Corner_D")) as GameObject;
            tile.transform.position = new Vector2(x * xSize, (height - 1) * -ySize);
        }

        // Four Empty tiles fill the corners, in this order: top left, bottom left, bottom right
        // and top right.
        GameObject cornerTile = Instantiate(Resources.Load("SpritePrefabs/Empty")) as GameObject;
        cornerTile.transform.position = new Vector2(0, 0);

        cornerTile = Instantiate(Resources.Load("SpritePrefabs/Empty")) as GameObject;
        cornerTile.transform.position = new Vector2(0, (height - 1) * -ySize);

        cornerTile = Instantiate(Resources.Load("SpritePrefabs/Empty")) as GameObject;
        cornerTile.transform.position = new Vector2((width - 1) * xSize, (height - 1) * -ySize);

        cornerTile = Instantiate(Resources.Load("SpritePrefabs/Empty")) as GameObject;
        cornerTile.transform.position = new Vector2((width - 1) * xSize, 0);
    }

    private void CheckNextDoor(int _x, int _y)
    {
        // Cells are filled left to right and top to bottom, so the cells above and to the left
        // already exist, and copying their down and right links keeps each shared edge the same on
        // both sides.
        if (maze[_x, _y - 1].down)
        {
            maze[_x, _y].up = true;
        }
        else
        {
            maze[_x, _y].up = false;
        }

        if (maze[_x - 1, _y].right)
        {
            maze[_x, _y].left = true;
        }
        else
        {
            maze[_x, _y].left = false;
        }

        // The right neighbour exists only when it is the border column, which links left, so the
        // last interior column always links right; everywhere else the right link is a coin flip.
        if (maze[_x + 1, _y] != null)
        {
            if (maze[_x + 1, _y].left)
            {
                maze[_x, _y].right = true;
            }
            else
            {
                maze[_x, _y].right = false;
            }
        }
        else
        {
            maze[_x, _y].right = Random.value > 0.5f ? true : false;
        }

        // The same holds downward: the bottom border row links up, so the last interior row always
        // links down.
        if (maze[_x, _y + 1] != null)
        {
            if (maze[_x, _y + 1].up)
            {
                maze[_x, _y].down = true;
            }
            else
            {
                maze[_x, _y].down = false;
            }
        }
        else
        {
            maze[_x, _y].down = Random.value > 0.5f ? true : false;
        }

        int links = 0;

        if (maze[_x, _y].up)
        {
            links++;
        }
        if (maze[_x, _y].down)
        {
            links++;
        }
        if (maze[_x, _y].left)
        {
            links++;
        }
        if (maze[_x, _y].right)
        {
            links++;
        }
        // A cell with zero or one link is forced to link all four ways, and its right and lower
        // neighbours then copy those links. For example, up false, left false, a random right of
        // false and down true give one link, so the cell becomes fully linked.
        if (links < 2)
        {
            maze[_x, _y].up = true;
            maze[_x, _y].right = true;
            maze[_x, _y].down = true;
            maze[_x, _y].left = true;
            maze[_x, _y].all = true;
        }

        // Even x starts at LeftUp and odd x at RightUp, and an odd y adds one, giving LeftDown or
        // RightDown; for example, (3, 5) becomes RightDown.
        if (_x % 2 == 0)
        {
            maze[_x, _y].loc = WireSpriteLocation.LeftUp;
        }
        else
        {
            maze[_x, _y].loc = WireSpriteLocation.RightUp;
        }

        if (_y % 2 == 0)
        {

        }
        else
        {
            maze[_x, _y].loc++;
        }
    }

    /// <summary>
    /// Border cells are created first, so every interior cell finds filled neighbours above and to
    /// its left, and border cells to its right and below at the edges.
    /// </summary>
    private void Generate()
    {
        //generate first row and last row at first
        for (int x = 0; x < width; x++)
        {
            WireSpriteLocation loc;

            if (x % 2 == 0)
            {
                loc = WireSpriteLocation.LeftUp;
            }
            else
            {
                loc = WireSpriteLocation.RightUp;
            }

            maze[x, 0] = new WireSprite(loc, true, true, true, true);
            // Adding one turns LeftUp into LeftDown and RightUp into RightDown for the bottom row.
            maze[x, height - 1] = new WireSprite(loc + 1, true, true, true, true);
        }

        //generate first colum and last colum at first
        for (int y = 0; y < height; y++)
        {
            WireSpriteLocation loc;

            if (y % 2 == 0)
            {
                loc = WireSpriteLocation.LeftUp;
            }
            else
            {
                loc = WireSpriteLocation.LeftDown;
            }

            // The column loop replaces the four corner cells that the row loop already created.
            maze[0, y] = new WireSprite(loc, true, true, true, true);
            // Adding two turns LeftUp into RightUp and LeftDown into RightDown for the right
            // column.
            maze[width - 1, y] = new WireSprite(2 + loc, true, true, true, true);
        }

        for (int y = 1; y < height - 1; y++)
        {
            for (int x = 1; x < width - 1; x++)
            {
                // Each interior cell starts blank and has all its links set by CheckNextDoor.
                maze[x, y] = new WireSprite();
                CheckNextDoor(x, y);
            }
        }
    }
}
