/*
 * Builds an upper storey on top of a given lower building: a flat roof, trim strips hanging under
 * its front and both sides, walls below those trims, lower trims, a ceiling, inside walls, lamps
 * and two glass panes, all parented under one container object. CreateTopBuilding is the only
 * entry point; it stores its arguments in fields that every helper reads, then calls the helpers
 * in a fixed order because each piece is sized and placed from the scale, position or bounds of a
 * piece made earlier. Each piece is first requested from TG_ObjectPooler under a composed name and
 * instantiated from the theme prefab only when the pool returns null, then renamed to that key.
 * CreateRoof also moves the container and records the roof's world size in roofXSize and
 * roofZSize, which the later helpers use for edge and depth offsets.
 */
using UnityEngine;


public class TG_BuildingTopCreator : MonoBehaviour
{
 

    private TG_Theme theme;
    private int chosenIndexBuildingPart;
    /// <summary>
    /// Target roof width; ScaleRoof turns it into an odd whole number of roof tiles.
    /// </summary>
    private float roofLength;
    /// <summary>
    /// Lowest level of the new storey: the default roof height, and the level the wall heights are
    /// measured down to.
    /// </summary>
    private float startY;
    /// <summary>
    /// Only its y is read, to lift the roof above it when it reaches startY.
    /// </summary>
    private Vector3 groundMax;

    /// <summary>
    /// Container that holds every piece; all helpers parent into it, so it must be set before any
    /// of them run.
    /// </summary>
    private GameObject currBuilding;

    /// <summary>
    /// World-space roof size, measured in CreateRoof after scaling and moving; read by the side,
    /// front, inside-wall and glass helpers.
    /// </summary>
    private float roofXSize;
    private float roofZSize;
    /// <summary>
    /// Lower building: its x centres the new storey, and its y is the floor level for the glass and
    /// inside walls.
    /// </summary>
    private GameObject botBuilding;

    /// <summary>
    /// Entry point: stores the inputs, prepares the container, then builds top-down so that every
    /// step has the objects it measures from already in place.
    /// </summary>
    public void CreateTopBuilding(TG_Theme theme, GameObject botBuilding, int chosenIndexBuildingPart, float roofLength, float startY, Vector3 groundMax)
    {
        this.theme = theme;
        this.chosenIndexBuildingPart = chosenIndexBuildingPart;
        this.roofLength = roofLength;
        this.startY = startY;
        this.groundMax = groundMax;
        this.botBuilding = botBuilding;



        string gameObjectName = "BuildingTop_" + theme.id;
        currBuilding = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (currBuilding == null)
        {
            // Fallback is an empty object; it only serves as a parent, so it needs no components.
            currBuilding = new GameObject();
        }
        currBuilding.name = gameObjectName;
        // The container starts at the origin; CreateRoof moves it later, and every world position
        // computed after that is relative to the moved container.
        currBuilding.transform.position = new Vector3();
        currBuilding.transform.SetParent(this.transform, false);

        //roof
        GameObject roof = CreateRoof();

        //top line
        GameObject frontTop = CreateBuildingFrontTop(roof);
        // The side trims need the roof's depth scale and roofXSize, both ready once CreateRoof
        // returns.
        GameObject sideLeftTop = CreateBuildingSideLeftTop(roof);
        GameObject sideRightTop = CreateBuildingSideRightTop(roof);

        //buildings
        GameObject frontMid = CreateBuildingFrontMid(frontTop);
        // The front-left column's result is not kept, because no later step measures from it.
        CreateBuildingFrontLeft(frontTop);
        GameObject sideLeft = CreateBuildingSideLeft(sideLeftTop);
        GameObject sideRight = CreateBuildingSideRight(sideRightTop);

        //building bot
        GameObject frontBot = CreateBuildingFrontBot(roof, frontMid);
        CreateBuildingSideLeftBot(roof, sideLeft);
        CreateBuildingSideRightBot(roof, sideRight);

        // The ceiling hangs under the front lower trim; the inside walls, lamps and glass then
        // read its position and width.
        GameObject ceiling = CreateCeiling(roof, frontBot);
        CreateInsideWalls(ceiling);
        CreateLamps(ceiling);
        CreateGlass(ceiling);

    }

    protected GameObject CreateRoof()
    {
        // The roof and the ceiling share one prefab; their different name suffixes keep their pool
        // keys apart.
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].roof.name + "_buildingPart"+ chosenIndexBuildingPart + " lantai dua";
        GameObject roof = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (roof == null)
        {
            roof = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].roof);
        }
        roof.name = gameObjectName;
        roof.transform.SetParent(currBuilding.transform, false);

        //position
        Vector3 pos = roof.transform.position;
        // The roof sits at the container's origin, so moving the container later moves the roof
        // too.
        pos.Set(0, 0, 0);
        roof.transform.localPosition = pos;
        roof.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

        //scale
        ScaleRoof(roof);


        //set rood pos
        if(groundMax.y < startY)
        {
            pos.y = startY;
        }
        else
        {
            pos.y = groundMax.y + 2;
        }
        // pos still carries the zeroed x and z; they are replaced so the storey is centred on the
        // lower building on x and sits at z 0.
        pos.x = botBuilding.transform.position.x;
        pos.z = 0;
        currBuilding.transform.position = pos;

        MeshRenderer mr = roof.GetComponent<MeshRenderer>();
        // Read after the container move, so these are final world sizes that later helpers use for
        // half-width and half-depth offsets.
        roofXSize = mr.bounds.size.x;
        roofZSize = mr.bounds.size.z;

        roof.layer = LayerMask.NameToLayer("Roof");
       
        return roof;
    }

    /// <summary>
    /// Sets the roof to a whole, odd number of tiles along x and a fixed factor of 2 on y; the 90°
    /// X rotation turns local y into world depth.
    /// </summary>
    protected void ScaleRoof(GameObject roof)
    {
        //local scale
        Vector3 locScale = roof.transform.localScale;
        // The scale is reset to 1 first so the bounds give the width of one tile, whatever scale a
        // pooled object kept.
        locScale.Set(1,1,1);
        roof.transform.localScale = locScale;

        float xSizeObject = roof.GetComponent<MeshRenderer>().bounds.size.x;

        float roofLengthDest = roofLength;
        // Ceil and bump to odd: width 4 with roofLength 22 gives ceil(5.5)=6, then 7; roofLength
        // 25 gives ceil(6.25)=7, kept as is.
        float count = Mathf.Ceil(roofLengthDest / xSizeObject);
        if ((count % 2) == 0)
        {
            count++;
        }

        locScale.x = count;
        locScale.y = 2;        

        roof.transform.localScale = locScale;

        //auto text scale
        AutoTileTexture atm = roof.GetComponent<AutoTileTexture>();
        if(atm != null)
        {
            // Called after every scale change so the texture tiling can follow the new size.
            atm.RecalculateTextScale();
        }        
    }

    /// <summary>
    /// Lower front trim, built from the front-top prefab under the same pool name, placed directly
    /// under the front middle wall.
    /// </summary>
    protected GameObject CreateBuildingFrontBot(GameObject roof, GameObject frontMid)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].frontTop.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject obj = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (obj == null)
        {
            obj = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontTop);
        }
        obj.name = gameObjectName;
        obj.transform.SetParent(currBuilding.transform, false);

        // rotation - up top
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        //scale x
        Vector3 locScale = obj.transform.localScale;
        // Same tile count as the roof, so the trim spans the roof's full width.
        locScale.Set(roof.transform.localScale.x, 1, 1);
        obj.transform.localScale = locScale;
       
        //position
        //y
        float ySizeMid = frontMid.GetComponent<MeshRenderer>().bounds.size.y;
        float ySizeObject = obj.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = obj.transform.position;
        pos.x = roof.transform.position.x;
        // The trim's centre is half the wall height plus half its own height below the wall's
        // centre: wall centre 10, wall height 8 and trim height 1 give 5.5.
        pos.y = frontMid.transform.position.y - (ySizeMid * 0.5f) - (ySizeObject * 0.5f);
        // Negative half depth puts it on the front face, level with the upper front trim.
        pos.z = roofZSize * -0.5f;
        obj.transform.position = pos;

        //auto tile
        AutoTileTexture atm = obj.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

        return obj;
    }
    /// <summary>
    /// Lower left trim, placed under the left wall at the roof's left edge.
    /// </summary>
    protected void CreateBuildingSideLeftBot(GameObject roof, GameObject sideLeft)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject obj = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (obj == null)
        {
            obj = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft);
        }
        obj.name = gameObjectName;
        obj.transform.SetParent(currBuilding.transform, false);

        // rotation - up top
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        //scale x
        Vector3 locScale = obj.transform.localScale;
        // The roof's y scale is its depth factor, so the side trim spans the roof's depth.
        locScale.Set(roof.transform.localScale.y, 1, 1);
        obj.transform.localScale = locScale;

        //position
        //y
        float ySizeLeft = obj.GetComponent<MeshRenderer>().bounds.size.y;
        float ySizeObject = sideLeft.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = obj.transform.position;
        pos.x = roof.transform.position.x + (roofXSize * -0.5f);
        pos.y = sideLeft.transform.position.y - (ySizeLeft * 0.5f) - (ySizeObject * 0.5f);
        pos.z = roof.transform.position.z;
        obj.transform.position = pos;

        //auto tile
        AutoTileTexture atm = obj.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }
    }

    /// <summary>
    /// Mirror of the left lower trim: rotated 270° and placed at the roof's right edge.
    /// </summary>
    protected void CreateBuildingSideRightBot(GameObject roof, GameObject sideRight)
    {

        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject obj = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (obj == null)
        {
            obj = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight);
        }
        obj.name = gameObjectName;
        obj.transform.SetParent(currBuilding.transform, false);

        // rotation - up top
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 0));

        //scale x
        Vector3 locScale = obj.transform.localScale;
        locScale.Set(roof.transform.localScale.y, 1, 1);
        obj.transform.localScale = locScale;

        //position
        //y
        float ySizeLeft = obj.GetComponent<MeshRenderer>().bounds.size.y;
        float ySizeObject = sideRight.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = obj.transform.position;
        pos.x = roof.transform.position.x + (roofXSize * 0.5f);
        pos.y = sideRight.transform.position.y - (ySizeLeft * 0.5f) - (ySizeObject * 0.5f);
        pos.z = roof.transform.position.z;
        obj.transform.position = pos;

        //auto tile
        AutoTileTexture atm = obj.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }
    }

    /// <summary>
    /// Ceiling: a second copy of the roof prefab under its own pool key, turned to 270° on X so it
    /// faces opposite to the roof.
    /// </summary>
    protected GameObject CreateCeiling(GameObject roof, GameObject frontBot)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].roof.name + "_buildingPart" + chosenIndexBuildingPart+"ceiling";
        GameObject ceiling = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if(ceiling == null)
        {
            ceiling = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].roof);
        }
        
        ceiling.name = gameObjectName;
        ceiling.transform.SetParent(currBuilding.transform, false);

        //rotation 
        ceiling.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));

        //scale
        Vector3 locScale = roof.transform.localScale;
        // Copies the roof's scale, so the ceiling matches the roof's width and depth.
        ceiling.transform.localScale = locScale;

        //position        
        Vector3 pos = ceiling.transform.position;
        float ySizeFrontBot = frontBot.GetComponent<MeshRenderer>().bounds.size.y;        
        // Its centre sits at the bottom edge of the front lower trim.
        pos.y = frontBot.transform.position.y - (ySizeFrontBot * 0.5f);
        pos.x = roof.transform.position.x;
        pos.z = roof.transform.position.z;
        ceiling.transform.position = pos;

        //auto tile
        AutoTileTexture atm = ceiling.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

        ceiling.layer = LayerMask.NameToLayer("Roof");

        return ceiling;
    }
    /// <summary>
    /// Places lamps across the ceiling from its left edge: the first 1–5 units in, then every 5–10
    /// units, until the right edge is reached.
    /// </summary>
    protected void CreateLamps(GameObject ceiling)
    {
        float xSizeRoof = ceiling.GetComponent<MeshRenderer>().bounds.size.x;
        float pos1 = ceiling.transform.position.x - (xSizeRoof * 0.5f);
        float pos2 = ceiling.transform.position.x + (xSizeRoof * 0.5f);
        float yPos = ceiling.transform.position.y;

        // A ceiling narrower than this first offset gets no lamps, because the loop condition
        // fails at once.
        pos1 += Random.Range(1f, 5f);

        for (; pos1 < pos2; pos1 += Random.Range(5f, 10f))
        {
            string gameObjectName = TG_StaticVars.instance.lampPlayerPrefab.name;
            // Each step takes a lamp and a lamp-wall object; both go to the same world point on
            // the ceiling line.
            GameObject lamp = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
            if (lamp == null)
            {
                lamp = Instantiate(TG_StaticVars.instance.lampPlayerPrefab);
            }
            lamp.name = gameObjectName;

            gameObjectName = TG_StaticVars.instance.lampWallPrefab.name;
            GameObject lampWall = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
            if (lampWall == null)
            {
                lampWall = Instantiate(TG_StaticVars.instance.lampWallPrefab);
            }
            lampWall.name = gameObjectName;

            // The objects are parented first and then placed in world coordinates, so the
            // container's position does not offset them.
            lamp.transform.SetParent(currBuilding.transform, false);
            lampWall.transform.SetParent(currBuilding.transform, false);
            Vector3 pos = lamp.transform.position;
            pos.x = pos1;
            pos.y = yPos;
            pos.z = 0;
            lamp.transform.position = (pos);
            lampWall.transform.position = (pos);

            //fixing
            pos = lamp.transform.localPosition;
            pos.z = 3;
            lamp.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Adds two thin glass panes on the ceiling's left and right inner edges, reaching from the
    /// lower building's height to the ceiling.
    /// </summary>
    protected void CreateGlass(GameObject ceiling)
    {
        //variables
        float xSizeRoof = ceiling.GetComponent<MeshRenderer>().bounds.size.x;
      
        float startXGlass = ceiling.transform.position.x - (xSizeRoof * 0.5f);
        float endXGlass = ceiling.transform.position.x + (xSizeRoof * 0.5f);
        // Storey height: ceiling y 14 and lower building y 4 give 10, so the panes are centred at
        // 9.
        float ySizeRoof = ceiling.transform.position.y - botBuilding.transform.position.y;
        float yGlassPos = botBuilding.transform.position.y + (ySizeRoof * 0.5f);
        float xGlass = 0.1f;
        float zGlass = roofZSize;

        //left
        string gameObjectName = TG_StaticVars.instance.glassPrefab.name;
        GameObject glassLeft = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (glassLeft == null)
        {
            glassLeft = Instantiate(TG_StaticVars.instance.glassPrefab);
        }
        glassLeft.name = gameObjectName;
        //right
        gameObjectName = TG_StaticVars.instance.glassPrefab.name;
        // A second request for the same prefab gives the right pane.
        GameObject glassRight = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (glassRight == null)
        {
            glassRight = Instantiate(TG_StaticVars.instance.glassPrefab);
        }
        glassRight.name = gameObjectName;

        //setParent
        glassLeft.transform.SetParent(currBuilding.transform, false);
        glassRight.transform.SetParent(currBuilding.transform, false);

        //scale
        Vector3 locScale = glassLeft.transform.localScale;
        // The panes are scaled in local units: 0.1 thick, storey-high, and as deep as the roof.
        locScale.Set(xGlass, ySizeRoof, zGlass);
        glassLeft.transform.localScale = locScale;
        glassRight.transform.localScale = locScale;

        //position
        Vector3 pos = glassLeft.transform.position;
        // Each pane is moved in by half its thickness so its outer face lines up with the ceiling
        // edge.
        pos.x = startXGlass + xGlass*0.5f;
        pos.y = yGlassPos;
        pos.z = 0;
        glassLeft.transform.position = pos;

        pos.x = endXGlass - xGlass*0.5f;
        glassRight.transform.position = pos;
    }

    /// <summary>
    /// Tiles the back wall with random inside-wall pieces scaled to the storey height; the last
    /// piece always uses prefab 0 and is stretched to fill what is left of the ceiling width.
    /// </summary>
    protected void CreateInsideWalls(GameObject ceiling)
    {
        int count = theme.groundPrefabs[chosenIndexBuildingPart].insideWalls.Count;
        // Random.Range with ints leaves out the upper bound, so chosen runs from 0 to count-1;
        // insideWalls needs at least one entry.
        int chosen = Random.Range(0, count);

        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].insideWalls[chosen].name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject obj = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (obj == null)
        {
            obj = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].insideWalls[chosen]);
        }
        obj.name = gameObjectName;
        obj.transform.SetParent(currBuilding.transform, false);

        //scale
        Vector3 locScale = obj.transform.localScale;
        locScale.Set(1, 1, 1);
        obj.transform.localScale = locScale;

        float ySizeRoof = ceiling.transform.position.y - botBuilding.transform.position.y;
        // Renderers are looked up in children, so the mesh may sit below the piece's root.
        float ysize = obj.GetComponentInChildren<MeshRenderer>().bounds.size.y;
        // Uniform scale that makes one piece as tall as the storey; z stays at 1.
        float scale = ySizeRoof / ysize;
        locScale = obj.transform.localScale;
        locScale.Set(scale, scale, 1);
        obj.transform.localScale = locScale;


        float xSizeCeiling = ceiling.GetComponent<MeshRenderer>().bounds.size.x;
        float xsize = obj.GetComponentInChildren<MeshRenderer>().bounds.size.x;
        // Number of pieces: ceiling width 20 and scaled piece width 6 give ceil(3.33)=4.
        int mJumlahKiri = Mathf.CeilToInt(xSizeCeiling / xsize);

        Vector3 pos;
        // Centre of the first piece, half a piece in from the ceiling's left edge; positions and
        // the running width assume every piece is as wide as the first.
        float posX = ceiling.transform.position.x - (xSizeCeiling * 0.5f) + (xsize * 0.5f);
        float xSizeSementara = 0;
        for (int i = 0; i < mJumlahKiri; i++)
        {
            if (i > 0)
            {
                chosen = Random.Range(0, count);

                if (i == mJumlahKiri - 1)
                {
                    chosen = 0;
                }


                gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].insideWalls[chosen].name + "_buildingPart" + chosenIndexBuildingPart;
                obj = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
                if (obj == null)
                {
                    obj = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].insideWalls[chosen]);
                }
                obj.name = gameObjectName;
                obj.transform.SetParent(currBuilding.transform, false);

                if (i == mJumlahKiri - 1)
                {
                    // Scale reset so the bounds give the last piece's width at scale 1, the basis
                    // for its stretch factor.
                    locScale.Set(1, 1, 1);
                    obj.transform.localScale = locScale;

                    float mXSize = obj.GetComponentInChildren<MeshRenderer>().bounds.size.x;
                    // Width still uncovered: with 4 pieces of width 6 on a 20-wide ceiling, 20 −
                    // 18 = 2, so bandingN makes the last piece 2 wide.
                    float xSizeAkhir = xSizeCeiling - xSizeSementara;
                    float bandingN = xSizeAkhir / mXSize;
                    locScale.Set(bandingN, scale, 1);

                }
                else
                {
                    locScale = obj.transform.localScale;
                    locScale.Set(scale, scale, 1);
                }
                obj.transform.localScale = locScale;

            }

            if (i == mJumlahKiri - 1)
            {
                // A single piece is both first and last: it is stretched to the ceiling and its
                // centre taken back to the left edge first.
                if (i == 0)
                {
                    locScale.Set(scale * xSizeCeiling / xsize, scale, 1);
                    obj.transform.localScale = locScale;
                    posX -= xsize;
                }
                // The last centre moves half a standard piece plus half its own width, so the
                // pieces meet; in the example, 5 + 3 + 1 = 9, filling 8 to 10.
                posX += (xsize * 0.5f);
                posX += obj.GetComponentInChildren<MeshRenderer>().bounds.size.x * 0.5f;
            }
            else if (i > 0)
            {
                posX += xsize;
            }



            pos.x = posX;
            pos.y = botBuilding.transform.position.y + (ySizeRoof * 0.5f);
            // Positive half depth puts the inside walls at the back, facing the front trims at the
            // negative half depth.
            pos.z = roofZSize * 0.5f;
            obj.transform.position = (pos);

            // Counts every piece at the standard width, which is what the last-piece calculation
            // subtracts from the ceiling width.
            xSizeSementara += xsize;
        }
    }

    /// <summary>
    /// Front upper trim: as many tiles as the roof, hanging just under the roof on its front face.
    /// </summary>
    protected GameObject CreateBuildingFrontTop(GameObject roof)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].frontTop.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject frontTop = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (frontTop == null)
        {
            frontTop = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontTop);
        }
        frontTop.name = gameObjectName;
        frontTop.transform.SetParent(currBuilding.transform, false);

        // rotation - up top
        frontTop.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        //scale x
        Vector3 locScale = frontTop.transform.localScale;
        locScale.Set(roof.transform.localScale.x, 1, 1);
        frontTop.transform.localScale = locScale;

        //position
        //y
        float ySize = frontTop.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = frontTop.transform.position;
        pos.x = roof.transform.position.x;
        // The roof's position is the container's, so the trim's top edge meets the roof plane:
        // roof y 14 and trim height 1 give centre 13.5.
        pos.y = roof.transform.position.y - (ySize * 0.5f);
        pos.z = roofZSize * -0.5f;
        frontTop.transform.position = pos;

        //auto tile
        AutoTileTexture atm = frontTop.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

        return frontTop;
    }

    /// <summary>
    /// Left upper trim, turned 90° on Y so its length runs along the depth, placed at the roof's
    /// left edge and centred on its depth.
    /// </summary>
    protected GameObject CreateBuildingSideLeftTop(GameObject roof)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject sideTopLeft = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (sideTopLeft == null)
        {
            sideTopLeft = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft);
        }
        sideTopLeft.name = gameObjectName;
        sideTopLeft.transform.SetParent(currBuilding.transform, false);

        // rotation - up top
        sideTopLeft.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        //scale x
        Vector3 locScale = sideTopLeft.transform.localScale;
        locScale.Set(roof.transform.localScale.y, 1, 1);
        sideTopLeft.transform.localScale = locScale;

        //position
        //y
        float ySize = sideTopLeft.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = sideTopLeft.transform.position;
        pos.x = roof.transform.position.x + (roofXSize * -0.5f);
        pos.y = roof.transform.position.y - (ySize * 0.5f);
        pos.z = roof.transform.position.z;
        sideTopLeft.transform.position = pos;

        //auto tile
        AutoTileTexture atm = sideTopLeft.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

        return sideTopLeft;
    }

    /// <summary>
    /// Left wall column under the left upper trim, tiled in height to cover the storey.
    /// </summary>
    protected GameObject CreateBuildingSideLeft(GameObject sideLeftTop)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].sideLeft.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject obj = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (obj == null)
        {
            obj = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideLeft);
        }
        obj.name = gameObjectName;
        obj.transform.SetParent(currBuilding.transform, false);

        // rotation - up top
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        //scale x
        Vector3 locScale = obj.transform.localScale;
        locScale.Set(1, 1, 1);
        obj.transform.localScale = locScale;

        // The storey is measured from the container, which holds the roof height, down to startY.
        float ySizeCurrentBuilding = currBuilding.transform.position.y - startY;
        float ySizeObj = obj.GetComponent<MeshRenderer>().bounds.size.y;
        float neededCount = ySizeCurrentBuilding / ySizeObj;
        // Rounded up to whole tiles: container y 14, startY 4 and piece height 3 give ceil(3.33)=4
        // tiles, 12 units, so the wall can reach below startY.
        locScale.y = Mathf.Ceil(neededCount);
        // Width and depth scale come from the upper trim so the column lines up with it.
        locScale.x = sideLeftTop.transform.localScale.x;
        locScale.z = sideLeftTop.transform.localScale.z;
        obj.transform.localScale = locScale;

        //position
        float ySize = sideLeftTop.GetComponent<MeshRenderer>().bounds.size.y;
        ySizeObj = obj.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = obj.transform.position;
        pos.x = sideLeftTop.transform.position.x;
        // The column's top edge meets the upper trim's bottom edge; its height is measured again
        // after the y scale.
        pos.y = sideLeftTop.transform.position.y - (ySize * 0.5f) - (ySizeObj * 0.5f);
        pos.z = sideLeftTop.transform.position.z;
        obj.transform.position = pos;

        //auto tile
        AutoTileTexture atm = obj.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

        return obj;
    }
    /// <summary>
    /// Mirror of the left upper trim: rotated 270° on Y and placed at the roof's right edge.
    /// </summary>
    protected GameObject CreateBuildingSideRightTop(GameObject roof)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject sideTopRight = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (sideTopRight == null)
        {
            sideTopRight = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight);
        }
        sideTopRight.name = gameObjectName;
        sideTopRight.transform.SetParent(currBuilding.transform, false);

        // rotation - up top
        sideTopRight.transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 0));

        //scale x
        Vector3 locScale = sideTopRight.transform.localScale;
        locScale.Set(roof.transform.localScale.y, 1, 1);
        sideTopRight.transform.localScale = locScale;

        //position
        //y
        float ySize = sideTopRight.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = sideTopRight.transform.position;
        pos.x = roof.transform.position.x + (roofXSize * 0.5f);
        pos.y = roof.transform.position.y - (ySize * 0.5f);
        pos.z = roof.transform.position.z;
        sideTopRight.transform.position = pos;
        //auto tile
        AutoTileTexture atm = sideTopRight.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

        return sideTopRight;
    }

    /// <summary>
    /// Mirror of the left wall column, hanging under the right upper trim.
    /// </summary>
    protected GameObject CreateBuildingSideRight(GameObject sideRightTop)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].sideRight.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject obj = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (obj == null)
        {
            obj = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideRight);
        }
        obj.name = gameObjectName;
        obj.transform.SetParent(currBuilding.transform, false);

        // rotation - up top
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 0));

        //scale x
        Vector3 locScale = obj.transform.localScale;
        locScale.Set(1, 1, 1);
        obj.transform.localScale = locScale;


        float ySizeCurrentBuilding = currBuilding.transform.position.y - startY;
        float ySizeObj = obj.GetComponent<MeshRenderer>().bounds.size.y;
        float neededCount = ySizeCurrentBuilding / ySizeObj;
        locScale.y = Mathf.Ceil(neededCount);
        locScale.x = sideRightTop.transform.localScale.x;
        locScale.z = sideRightTop.transform.localScale.z;
        obj.transform.localScale = locScale;

        //position
        //y
        float ySize = sideRightTop.GetComponent<MeshRenderer>().bounds.size.y;
        ySizeObj = obj.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = obj.transform.position;
        pos.x = sideRightTop.transform.position.x;
        pos.y = sideRightTop.transform.position.y - (ySize * 0.5f) - (ySizeObj * 0.5f);
        pos.z = sideRightTop.transform.position.z;
        obj.transform.position = pos;

        //auto tile
        AutoTileTexture atm = obj.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

        return obj;

    }

    /// <summary>
    /// Main front wall under the front upper trim, one tile narrower than the trim and tiled in
    /// height to cover the storey.
    /// </summary>
    protected GameObject CreateBuildingFrontMid(GameObject frontTop)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].frontMid.name + "_buildingPart"+ chosenIndexBuildingPart;
        GameObject frontMidG = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (frontMidG == null)
        {
            frontMidG = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontMid);

        }
        frontMidG.name = gameObjectName;

        frontMidG.transform.SetParent(currBuilding.transform, false);
        //local scale
        Vector3 locScale = frontMidG.transform.localScale;
        // One x tile fewer than the trim, e.g. 7 becomes 6; CreateBuildingFrontLeft fills the slot
        // this leaves on the left.
        locScale.x = frontTop.transform.localScale.x - 1;
        locScale.y = 1;
        locScale.z = 1;
        frontMidG.transform.localScale = locScale;
        //scale y
        float ySizeCurrentBuilding = currBuilding.transform.position.y - startY;
        float ySizeObj = frontMidG.GetComponent<MeshRenderer>().bounds.size.y;
        float neededCount = ySizeCurrentBuilding / ySizeObj;
        locScale.y = Mathf.Ceil(neededCount);
        frontMidG.transform.localScale = locScale;


        //position
        float ySize = frontTop.GetComponent<MeshRenderer>().bounds.size.y;
        ySizeObj = frontMidG.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = frontMidG.transform.position;
        //set position
        pos.x = frontTop.transform.position.x + 0.5f;
        pos.y = frontTop.transform.position.y - (ySize * 0.5f) - (ySizeObj * 0.5f);
        pos.z = frontTop.transform.position.z;
        frontMidG.transform.position = pos;

        //auto tile
        AutoTileTexture atm = frontMidG.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

        return frontMidG;
    }

    /// <summary>
    /// Single-tile front column at the left end of the front upper trim, with the same tiled height
    /// as the front middle wall.
    /// </summary>
    protected void CreateBuildingFrontLeft(GameObject frontTop)
    {
        string gameObjectName = theme.groundPrefabs[chosenIndexBuildingPart].frontLeft.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject frontLeft = TG_ObjectPooler.instance.GetGameObject(gameObjectName);
        if (frontLeft == null)
        {
            frontLeft = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontLeft);
        }
        frontLeft.name = gameObjectName;
        frontLeft.transform.SetParent(currBuilding.transform, false);

        //local scale
        Vector3 locScale = frontLeft.transform.localScale;
        locScale.x =  1;
        locScale.y = 1;
        locScale.z = 1;
        frontLeft.transform.localScale = locScale;
        //scale y
        float ySizeCurrentBuilding = currBuilding.transform.position.y - startY;
        float ySizeObj = frontLeft.GetComponent<MeshRenderer>().bounds.size.y;
        float neededCount = ySizeCurrentBuilding / ySizeObj;
        locScale.y = Mathf.Ceil(neededCount);
        frontLeft.transform.localScale = locScale;


        //position
        float ySize = frontTop.GetComponent<MeshRenderer>().bounds.size.y;
        float xSize = frontTop.GetComponent<MeshRenderer>().bounds.size.x;
        ySizeObj = frontLeft.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 pos = frontLeft.transform.position;
        //set position
        pos.x = frontTop.transform.position.x - (xSize * 0.5f) + 0.5f;
        pos.y = frontTop.transform.position.y - (ySize * 0.5f) - (ySizeObj * 0.5f);
        pos.z = frontTop.transform.position.z;
        frontLeft.transform.position = pos;

        //auto tile
        AutoTileTexture atm = frontLeft.GetComponent<AutoTileTexture>();
        if (atm != null)
        {
            atm.RecalculateTextScale();
        }

    }


}
