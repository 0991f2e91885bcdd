/*
 * Keeps the whole state of one stage's board: which element sits in each cell, the world position
 * of each cell, bubble and cage overlays, connected groups, stage targets and the step count.
 * Cells are numbered id = row * Column + column, with row 0 at the bottom, and a 2x2 element is
 * stored under all four of its ids. Reset must run first to load the map, place elements, group
 * them and draw the border sprites. Each player move is bracketed by OnOperationStart, which
 * snapshots the board for a single undo and spends a step, and OnOperationEnd, which spreads jelly
 * and checks for a stuck board or no steps left. Between those two calls, HurtElements damages and
 * removes elements, and ReBuildData makes the rest fall and refills empty cells.
 */
using com.bribevex.Common;
using com.bribevex.Context.Event;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.Game3D.Filter;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wintellect.PowerCollections;

namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// A single shared instance. The static colour and type caches below belong to the class, not
    /// to one stage, and Reset empties them.
    /// </summary>
    public class GameData : Singleton<GameData>
    { 
        /// <summary>
        /// Predicate passed to Find; returning true keeps the element.
        /// </summary>
        public delegate bool Filter(Element element);

        /// <summary>
        /// Maps a cell id to one neighbouring id, or to -1 when the step would leave the board.
        /// LeftOf, RightOf, UpOf and DownOf match this shape, and FindByMoving repeats one of them.
        /// </summary>
        public delegate int Search(int centerId);

        /// <summary>
        /// World-space centre of each cell. CalculatePosition fills it during Reset, and it is read
        /// wherever an element is created in a cell or moved to one.
        /// </summary>
        private Dictionary<int, Vector3> _positions = new Dictionary<int, Vector3>();

        /// <summary>
        /// Elements waiting to take over a cell. Once the element at the same id has been hurt,
        /// HurtElements puts the stored element in its place and drops the entry.
        /// </summary>
        public Dictionary<int,Element> backup = new Dictionary<int, Element>();
         
        /// <summary>
        /// Board contents by cell id. A 2x2 element is stored under its bottom-left id and under
        /// the ids to its right, above and above-right, so one object can appear up to four times.
        /// Loops that must touch each element once deduplicate by reference.
        /// </summary>
        public Dictionary<int, Element> elements = new Dictionary<int, Element>();
        /// <summary>
        /// Overlay objects (Bubble or Cage) keyed by the cell they cover. They are kept apart from
        /// elements so that one cell can hold both.
        /// </summary>
        public Dictionary<int, Element> _bubbles = new Dictionary<int, Element>();
        /// <summary>
        /// Brick groups with at least two members. Every ReGroup rebuilds this list, and
        /// RandomBrickGroup picks from it.
        /// </summary>
        private List<Group> brickGroups = new List<Group>();
        /// <summary>
        /// For each cell id, the source objects that have already hurt that cell during the current
        /// operation; OnOperationEnd empties it.
        /// </summary>
        public MultiDictionary<int, GameObject> hurtFromCache = new MultiDictionary<int, GameObject>(false);
        /// <summary>
        /// Non-Blank elements removed through RemoveElementById since the last OnOperationStart.
        /// OnOperationEnd reads it to decide whether jelly spreads.
        /// </summary>
        private Set<Element> RoundEliminates = new Set<Element>();
        /// <summary>
        /// Remaining count for each target id. It is loaded from StageInfo, UpdateTarget lowers it,
        /// and a jelly spread raises the jelly target by one.
        /// </summary>
        private Dictionary<int, int> StageTarget = new Dictionary<int, int>();

        /// <summary>
        /// Usable colours and their weights, built in RandomColor from StageInfo.RateBrickColor.
        /// The two lists stay index-aligned.
        /// </summary>
        public static List<ElementColor> UsableColors = new List<ElementColor>();
        public static List<int> UsableColorRate = new List<int>();

        /// <summary>
        /// Usable non-brick types and their weights, built in RandomType. These two lists are
        /// index-aligned like the colour lists.
        /// </summary>
        public static List<ElementType> UsableType = new List<ElementType>();
        public static List<int> UsableTypeRate = new List<int>();

        /// <summary>
        /// Operations started this stage minus undos taken; CheckResetFromLast refuses while it is
        /// 0.
        /// </summary>
        private int Round;

        /// <summary>
        /// OnOperationStart sets this and ResetFromLast clears it, so only one undo is allowed per
        /// operation.
        /// </summary>
        private bool canResetFromLast;
        
        /// <summary>
        /// Both sizes come from _mapConfig. OnOperationStart copies them into its snapshot, so they
        /// stay the same when the snapshot replaces the config.
        /// </summary>
        public int Column { get { return _mapConfig.Column; } }
        public int Row { get { return _mapConfig.Row; } }
        private MapConfig _mapConfig;

        /// <summary>
        /// 当前
        /// </summary>
        public GameController GameController;

        //不要手动设置GameState;
        public GameStates GameState;
        /// <summary>
        /// Stage table row that supplies spawn rates, the step limit, the map id and the targets;
        /// Reset sets it.
        /// </summary>
        public TableTemplateStage StageInfo;

        public bool DestroyFade;
        public Vector3 DestroyFadePos;

        /// <summary>
        /// Picks the type for a refill cell. A first roll of 0–99 below StageInfo.RateNewBrick
        /// gives a brick, and while GameState is GameOver every refill is a brick. Otherwise a
        /// second roll walks the cumulative weights: with weights 30 and 70, a roll of 25 picks the
        /// first type and a roll of 50 picks the second.
        /// </summary>
        private ElementType RandomType()
        {
            if (UnityEngine.Random.Range(0, 100) < StageInfo.RateNewBrick || GameState == GameStates.GameOver)
            {
                return ElementType.Brick;
            }

            // The type and rate tables are built once on first use and then cached in static
            // lists until Reset clears them for the next stage.
            if (UsableType.Count == 0)
            {
                var types = StageInfo.GenNotBrickElements;
                var rates = StageInfo.RateNewNotBrick;

                // The two arrays are paired by index, so different lengths stop with
                // NotSupportedException.
                if (types.Length != rates.Length)
                {
                    throw new NotSupportedException();
                }

                for (int i = 0; i < types.Length; i++)
                {
                    // Entries with type 0 or weight 0 are left out, so they can never be picked.
                    if (types[i] != 0 && rates[i] != 0)
                    {
                        ElementType type = (ElementType)types[i];
                        UsableType.Add(type);
                        UsableTypeRate.Add(rates[i]);
                    }
                }
            }

            // A roll at or above the sum of all weights matches no entry and reaches the throw at
            // the end. The weights must therefore total at least 100 for every roll to find a
            // type.
            int random = UnityEngine.Random.Range(0, 100);
            int SigmaRate = 0;
            for (int i = 0; i < UsableTypeRate.Count; i++)
            {
                SigmaRate += UsableTypeRate[i];
                if (random < SigmaRate)
                {
                    return UsableType[i];
                }
            }

            throw new NotSupportedException();
        }
        /// <summary>
        /// Picks a brick colour by weight from StageInfo.RateBrickColor, where array position i
        /// stands for colour value i + 1. With rates {0, 40, 60} the usable colours are values 2
        /// and 3; a roll of 39 gives 2 and a roll of 40 gives 3.
        /// </summary>
        public ElementColor RandomColor()
        {
            if (UsableColors.Count == 0)
            {
                var colorRates = StageInfo.RateBrickColor;

                for (int i = 0; i < colorRates.Length; i++)
                {
                    if (colorRates[i] != 0)
                    {
                        UsableColors.Add((ElementColor)(i + 1));
                        UsableColorRate.Add(colorRates[i]);
                    }
                }
            }

            // Uses the same cumulative walk as RandomType and reaches the same throw when the roll
            // passes the total weight.
            int random = UnityEngine.Random.Range(0, 100);
            int SigmaRate = 0;
            for (int i = 0; i < UsableColorRate.Count; i++)
            {
                SigmaRate += UsableColorRate[i];
                if (random < SigmaRate)
                {
                    return UsableColors[i];
                }
            }

            throw new NotSupportedException();
        }

        // 恢复上一回合的操作
        public bool CheckResetFromLast()
        { 
            // Undo is offered only after at least one operation, and only if no undo has been
            // taken since that operation.
            UnityEngine.Debug.Log("CheckResetFromLast Round = " + Round);
            if (Round == 0 || !canResetFromLast)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Undoes the last operation by rebuilding the board from the snapshot that
        /// OnOperationStart left in _mapConfig. The step counter is raised here and lowered again
        /// inside RecoverData, so it ends at the value it had before this call. Groups, game state
        /// and frame are then rebuilt in the same order as in Reset, with false passed to
        /// ChangeGameState instead of true.
        /// </summary>
        public void ResetFromLast()
        {
            UnityEngine.Debug.Log("ResetFromLast Round=" + Round);
            Round--;
            canResetFromLast = false;
            Singleton<IdiomModel>.Instance.StepLeft++; 
            // Both dictionaries are emptied first because RecoverData creates elements only for
            // ids not already present.
            elements.Clear();
            _bubbles.Clear();
            RecoverData();
            ReGroup();
            SingletonMonoBehaviour<GameController>.Instance.ChangeGameState(GameStates.Normal, false);
            GreateFrame();
        }

        /// <summary>
        /// Starts a stage, and the order of steps matters. The map config must be loaded before
        /// CalculatePosition and InitData read Column, Row and the element list. Elements must
        /// exist before ReGroup links them, and GreateFrame reads every board cell from elements.
        /// </summary>
        public void Reset(TableTemplateStage stageInfo, GameController gameController)
        {
            GameController = gameController;
            StageInfo = stageInfo;
            // The colour and type caches are cleared per stage.
            GameData.UsableColors.Clear();
            GameData.UsableColorRate.Clear();
            GameData.UsableType.Clear();
            GameData.UsableTypeRate.Clear();
            elements.Clear();
            _bubbles.Clear();
            // From here on, Column and Row reflect this stage's map.
            _mapConfig = Utils.GetConfigByMapName(stageInfo.MapID);
            CalculatePosition();
            InitData();
            ReGroup();
            SingletonMonoBehaviour<GameController>.Instance.ChangeGameState(GameStates.Normal, true);
            GreateFrame();

            // 缩放镜头
            if (Column < 8)
            {
                // Dividing the orthographic size zooms in. A current size of 5 becomes about 4.35
                // on boards narrower than 8 columns and about 4.76 at exactly 8; wider boards keep
                // the size. The division applies to whatever size the camera has at that moment.
                UnityEngine.Camera.main.orthographicSize = UnityEngine.Camera.main.orthographicSize / 1.15f;
            }
            else if(Column == 8)
            {
                UnityEngine.Camera.main.orthographicSize = UnityEngine.Camera.main.orthographicSize / 1.05f;
            }
        }

        /// <summary>
        /// Picks a random Brick outside the given row and column and has ElementFactory build a
        /// missile, bomb or sphere at that brick's id and position. The row is compared with
        /// coord.y and the column with coord.x. If no brick qualifies, nothing happens. Once the
        /// effect prefab loads, it is placed under the new element at its local origin.
        /// </summary>
        public void RandomReplaceBrickTo(ElementType type, int notInRow, int notInColumn)
        {
            List<Brick> allBricks = Find<Brick>((Element element) => 
            { 
                Vector2 coord = IdToCoord(element.Id);
                if ((int)coord.y == notInRow || (int)coord.x == notInColumn)
                {
                    return false;
                } 

                return true;           
            });
            if (allBricks.Count > 0)
            {
                Element newElement = null;
                // Random.Range with int bounds excludes the upper bound, so index runs from 0 to
                // Count - 1.
                int index = UnityEngine.Random.Range(0, allBricks.Count);
                Brick replacedBrick = allBricks[index];
                switch (type)
                {
                    case ElementType.MissileHorizon:
                        newElement = ElementFactory.CreateRandomMissile(replacedBrick.Id, replacedBrick.transform.position, this.GameController.root);
                        break;
                    case ElementType.Bomb:
                        newElement = ElementFactory.CreateBomb(replacedBrick.Id, replacedBrick.transform.position, this.GameController.root);
                        break;
                    case ElementType.Sphere:
                        // A sphere gets a weighted colour from RandomColor; the missile and bomb
                        // calls take no colour.
                        newElement = ElementFactory.CreateSphere(replacedBrick.Id, RandomColor(), replacedBrick.transform.position, this.GameController.root);
                        break; 
                }
                RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_hecheng_daodan.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (bool ok, UnityEngine.Object loaded) =>
                {
                    GameObject go = loaded as GameObject;
                    go.transform.parent = newElement.transform;
                    go.transform.localPosition = Vector3.zero;
                });
            }
        }

        /// <summary>
        /// Draws the board border as one sprite per cell over the board plus a one-cell ring around
        /// it. Each cell's texture starts transparent and gets pieces of the Utils.BGFrame textures
        /// stamped onto it. Which pieces, and at what rotation, depends on which of the eight
        /// surrounding cells hold an element.
        /// </summary>
        public void GreateFrame()
        { 
            // Two cells of padding on every side mean every neighbour read below stays inside the
            // array.
            int width = _mapConfig.Column + 4;
            int height = _mapConfig.Row + 4;

            bool[] arrExistElement = new bool[width * height];          
            
            
            // Every board id must be a key in elements, or the indexer throws. NotExist cells
            // count as empty here.
            for (int i = 0; i < Column * Row; i++)
            {
                if(!(elements[i] is NotExist))
                {
                    Vector2 rowCol = IdToCoord(i);
                    // Board cell (x, y) lands at padded cell (x + 2, y + 2). With Column 7 the
                    // width is 11, so board id 0 maps to 2 * 11 + 2 = 24.
                    arrExistElement[Mathf.FloorToInt((rowCol.y + 2) * width + (rowCol.x + 2))] = true;
                }
            }

            // Padded rows and columns run from 1 to size + 2, which covers the board and one ring
            // of cells around it. With Row 9 and Column 7, the largest read is (11 + 1) * 11 + 10
            // = 142, inside the 143-entry array.
            for (int row = 1; row < _mapConfig.Row + 3; row++)
            {
                for (int column = 1; column < _mapConfig.Column + 3; column++)
                {
                    int index = row * width + column; 
                    // A cell with nothing above gets a texture PixelTop pixels taller, so its
                    // sprite reaches higher than its own cell.
                    bool isTopAdded = !arrExistElement[index + width];

                    float pixelWidth = Utils.PixelWidth;
                    float pixelHeight = Utils.PixelHeight + (isTopAdded? Utils.PixelTop : 0);

                    Texture2D frame = CreateFrameTexture(new Rect(0, 0, pixelWidth, pixelHeight));
                    // An occupied cell copies the whole BGFrame[0] tile, plus a strip of it at the
                    // top when the cell above is empty.
                    if (arrExistElement[index])
                    {
                        frame = CombineTexture(frame, Utils.BGFrame[0], Vector2.zero, new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight));

                        if(isTopAdded)
                            frame = CombineTexture(frame, Utils.BGFrame[0], new Vector2(0, Utils.PixelHeight), new Rect(0, 0, Utils.PixelWidth, Utils.PixelTop));
                    }
                    else if (arrExistElement[index + width])
                    {
                        // From here on the cell itself is empty and the cell above holds an
                        // element. The tests on the cells below, left and right choose the pieces
                        // and angles.
                        if (arrExistElement[index - width])
                        {
                            if (arrExistElement[index - 1])
                            {
                                if (arrExistElement[index + 1])
                                {
                                    // Pieces here are split into halves placed at two heights, one
                                    // from the texture's middle and one from PixelTop, to fill the
                                    // taller texture.
                                    frame = CombineTexture(frame, Utils.BGFrame[1], new Vector2(0, 0.5f * Utils.PixelHeight), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth, Utils.PixelHeight / 2));
                                    frame = CombineTexture(frame, Utils.BGFrame[1], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight / 2));
                                }
                                else
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[2], new Vector2(0, 0.5f * Utils.PixelHeight), new Rect(Utils.PixelWidth / 2, 0, Utils.PixelWidth / 2, Utils.PixelHeight), 270);
                                    frame = CombineTexture(frame, Utils.BGFrame[2], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelHeight), 270);
                                }
                            }
                            else
                            {
                                if (arrExistElement[index + 1])
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[2], new Vector2(0, 0.5f * Utils.PixelHeight), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelHeight), 90);
                                    frame = CombineTexture(frame, Utils.BGFrame[2], new Vector2(0, 0 + Utils.PixelTop), new Rect(Utils.PixelWidth / 2, 0, Utils.PixelWidth / 2, Utils.PixelHeight), 90);
                                }
                                else
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0, 0.5f * Utils.PixelHeight), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelHeight), 90);
                                    frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelHeight), 270);
                                }
                            }
                        }
                        else
                        {
                            if (arrExistElement[index - 1])
                            {
                                if (arrExistElement[index + 1])
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[2], Vector2.zero, new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight));
                                }
                                else
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[3], Vector2.zero, new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight));
                                    // A diagonal cell is checked only when the straight neighbour
                                    // on that side is empty. It adds a BGFrame[5] piece and a
                                    // BGFrame[4] piece toward that corner.
                                    if (arrExistElement[index - width + 1])
                                    {
                                        frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0.5f * Utils.PixelWidth, 0 + Utils.PixelTop), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 180);
                                        frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0.5f * Utils.PixelWidth, 0), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelTop), 180);
                                    }
                                }
                            }
                            else
                            {
                                if (arrExistElement[index + 1])
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[3], Vector2.zero, new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight), 90);
                                }
                                else
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[4], Vector2.zero, new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight), 90);
                                    if (arrExistElement[index - width + 1])
                                    {
                                        frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0.5f * Utils.PixelWidth, 0 + Utils.PixelTop), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 180);
                                        frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0.5f * Utils.PixelWidth, 0), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelTop), 180);
                                    }
                                }

                                // The below-left diagonal is tested whatever the right-hand test
                                // decided, so both corners can receive pieces.
                                if (arrExistElement[index - width - 1])
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 270);
                                    frame = CombineTexture(frame, Utils.BGFrame[4], Vector2.zero, new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelTop), 0);
                                }
                            }
                        }
                    }
                    else if (arrExistElement[index - width])
                    {
                        // The cell is empty, nothing is above, and the cell below holds an
                        // element; all pieces sit PixelTop up from the bottom.
                        if (arrExistElement[index - 1])
                        {
                            if (arrExistElement[index + 1])
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[2], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight), 180);
                            }
                            else
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[3], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight), 270);
                            }
                        }
                        else
                        {
                            if (arrExistElement[index + 1])
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[3], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight), 180);
                            }
                            else
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight), 270);
                                if (arrExistElement[index + width + 1])
                                {
                                    frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0.5f * Utils.PixelWidth, 0.5f * Utils.PixelHeight), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 90);
                                }
                            }

                            if (arrExistElement[index + width - 1])
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0, 0.5f * Utils.PixelHeight), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 0);
                            }
                        }
                    }
                    else if (arrExistElement[index - 1])
                    {
                        // No element above or below, but the left cell is occupied. When the right
                        // cell is also occupied, two half-width BGFrame[4] pieces face each other,
                        // and the top strips are added only where the diagonal above is empty.
                        if (arrExistElement[index + 1])
                        {
                            frame = CombineTexture(frame, Utils.BGFrame[4], Vector2.zero, new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelHeight), 0);
                            frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0.5f * Utils.PixelWidth, 0), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelHeight), 180);
                            if (!arrExistElement[index + width - 1])
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0, Utils.PixelHeight), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelTop), 0);
                            }
                            if (!arrExistElement[index + width + 1])
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0.5f * Utils.PixelWidth, Utils.PixelHeight), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelTop), 180);
                            } 
                        }
                        else
                        {
                            frame = CombineTexture(frame, Utils.BGFrame[4], Vector2.zero, new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight), 0);
                            if (arrExistElement[index + width + 1])
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0.5f * Utils.PixelWidth, 0.5f * Utils.PixelHeight), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 90);
                            }

                            if (arrExistElement[index - width + 1])
                            {
                                frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0.5f * Utils.PixelWidth, 0 + Utils.PixelTop), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 180);
                            }
                        }
                    }
                    else if (arrExistElement[index + 1])
                    {
                        // Only the right neighbour is occupied among the four straight neighbours.
                        // The 180-degree piece mirrors the left-only case, and each diagonal on
                        // the left adds its own corner piece.
                        frame = CombineTexture(frame, Utils.BGFrame[4], Vector2.zero, new Rect(0, 0, Utils.PixelWidth, Utils.PixelHeight), 180);
                        if (arrExistElement[index + width - 1])
                        {
                            frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0, 0.5f * Utils.PixelHeight), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 0);
                        }
                        if (arrExistElement[index - width - 1])
                        {
                            frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 270);
                        }
                    }
                    else
                    {
                        // No straight neighbour is occupied, so only the four diagonal cells add
                        // corner pieces.
                        if (arrExistElement[index + width - 1])
                        {
                            frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0, 0.5f * Utils.PixelHeight), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 0);
                        }
                        if (arrExistElement[index + width + 1])
                        {
                            frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0.5f * Utils.PixelWidth, 0.5f * Utils.PixelHeight), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 90);
                        }
                        if (arrExistElement[index - width + 1])
                        {
                            frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0.5f * Utils.PixelWidth, 0 + Utils.PixelTop), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 180);
                            frame = CombineTexture(frame, Utils.BGFrame[4], new Vector2(0.5f * Utils.PixelWidth, 0), new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelTop), 180);
                        }
                        if (arrExistElement[index - width - 1])
                        {
                            frame = CombineTexture(frame, Utils.BGFrame[5], new Vector2(0, 0 + Utils.PixelTop), new Rect(0, Utils.PixelHeight / 2, Utils.PixelWidth / 2, Utils.PixelHeight / 2), 270);
                            frame = CombineTexture(frame, Utils.BGFrame[4], Vector2.zero, new Rect(0, 0, Utils.PixelWidth / 2, Utils.PixelTop), 0);
                        }
                    }

                    // Each padded cell gets its own GameObject under FramesLayer, named
                    // "row_column" in padded coordinates.
                    GameObject frameGO = GameObject.Instantiate(Utils.Frame);
                    frameGO.name = string.Format("{0}_{1}", row, column);
                    frameGO.transform.parent = SingletonMonoBehaviour<GameController>.Instance.FramesLayer;

                    // Padded column 2 (board column 0) gives x = (2 − (Column + 4) / 2) *
                    // Utils.Width = −Column / 2 * Utils.Width, the same left edge
                    // CalculatePosition starts from. With the sprite pivot at (0, 0), the
                    // texture's bottom-left corner is placed there, and rows follow the same
                    // pattern.
                    frameGO.transform.position = new Vector3((column - width / 2f) * Utils.Width,
                                                            (row - height / 2f) * Utils.Height);

                    // Point filtering samples the stamped pixels without interpolation.
                    frame.filterMode = FilterMode.Point;
                    frameGO.GetComponent<SpriteRenderer>().sprite =
                        Sprite.Create(frame, new Rect(0, 0, pixelWidth, pixelHeight), new Vector2(0, 0));
                }
            }
        }
        /// <summary>
        /// Returns false for every id.
        /// </summary>
        public bool IsFrameExist(int id)
        {
            return false;
        }  


        /// <summary>
        /// Returns a new, fully transparent ARGB32 texture without mipmaps. Its size is the rect's
        /// width and height rounded down, and the rect's x and y are ignored. Apply uploads the
        /// cleared pixels before CombineTexture writes into the texture.
        /// </summary>
        public Texture2D CreateFrameTexture( Rect sourceRect)
        {
            float width = sourceRect.width;
            float height = sourceRect.height ;

            Texture2D sourceTex = new Texture2D(Mathf.FloorToInt(width), Mathf.FloorToInt(height), UnityEngine.TextureFormat.ARGB32, false);

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    sourceTex.SetPixel(i, j, new Color(0, 0, 0, 0));
                }
            }
            sourceTex.Apply();
            return sourceTex;
        }

        /// <summary>
        /// Copies the targetRect region of target into source at sourceOffset, turned by
        /// 0, 90, 180 or 270 degrees. Any other angle copies nothing. The source texture is changed
        /// and returned.
        /// </summary>
        public Texture2D CombineTexture(Texture2D source, Texture2D target ,Vector2 sourceOffset,Rect targetRect,float rotation =0)
        {
            // Offsets and sizes are floored to whole pixels before any pixel is read or written.
            int sourceX = Mathf.FloorToInt(sourceOffset.x);
            int sourceY = Mathf.FloorToInt(sourceOffset.y);

            int width = Mathf.FloorToInt(targetRect.width);
            int height = Mathf.FloorToInt(targetRect.height);


            // GetPixels returns rows from bottom to top, each from left to right, so pixel (j, i)
            // is at index i * width + j.
            Color[] colors = target.GetPixels(Mathf.FloorToInt(targetRect.x),
                 Mathf.FloorToInt(targetRect.y),
                 Mathf.FloorToInt(targetRect.width),
                 Mathf.FloorToInt(targetRect.height));

            Color[] resaultColors = new Color[colors.Length];

            // SetPixels replaces the destination pixels, transparent ones included, rather than
            // blending with what is already there.
            if (rotation == 0)
            {
                resaultColors = colors;
                source.SetPixels(sourceX, sourceY, width, height, resaultColors);
            }
            else if (rotation == 90)
            {

                // At 90 degrees, source pixel (x, y) goes to (y, width − 1 − x) in a block that is
                // height pixels wide and width pixels tall. With width 2 and height 3, pixel (0,
                // 0) lands at index 3, which is (0, 1) in the 3-wide result.
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        int current = i * width + j;
                        int newI = i + (width - 1 - j) * height; 
                        resaultColors[newI] = colors[current];
                    }
                }

                // Width and height are passed swapped because the rotated block is height pixels
                // wide.
                source.SetPixels(sourceX, sourceY, height, width, resaultColors);
            }
            else if (rotation == 180)
            {
                // At 180 degrees, (x, y) goes to (width − 1 − x, height − 1 − y), and the block
                // keeps its size.
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        int current = i * width + j;
                        int newI = (height - 1 - i) * width + (width - 1 - j); 
                        resaultColors[newI] = colors[current];
                    }
                }

                source.SetPixels(sourceX, sourceY, width, height, resaultColors);
            }
            else if (rotation == 270)
            {
                // At 270 degrees, (x, y) goes to (height − 1 − y, x), the opposite turn from the
                // 90-degree case; the block is again height pixels wide.
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        int current = i * width + j;
                        int newI = j * height + (height - 1 - i); 
                        resaultColors[newI] = colors[current];
                    }
                }

                source.SetPixels(sourceX, sourceY, height, width, resaultColors);
            }

            
            // Apply runs once, after whichever branch wrote, and also when no branch matched.
            source.Apply();
            return source;
        }

        /// <summary>
        /// First-load setup. It sets the step budget from LimitSteps, resets Round to 0, creates
        /// one element per map config entry at its precomputed position, and loads the target
        /// counts.
        /// </summary>
        private void InitData()
        {
            Singleton<IdiomModel>.Instance.StepLeft = StageInfo.LimitSteps; 
            Round = 0;
            for (int i = 0; i < _mapConfig.Elements.Count; i++)
            {
                // Ids already present in elements are skipped.
                if (!elements.ContainsKey(i))
                {
                    ElementConfig eleConfig = _mapConfig.Elements[i];
                    ElementFactory.Create(i, eleConfig, _positions[i], this.GameController.root);
                }
            }

            StageTarget.Clear();
            // TargetId and TargetNum are paired by index. TargetNum needs at least as many entries
            // as TargetId, and a repeated target id keeps the count from its last entry.
            for (int i = 0; i < StageInfo.TargetId.Length; i++)
            {
                int id = StageInfo.TargetId[i];
                StageTarget[id] = StageInfo.TargetNum[i];
            }
        }

        /// <summary>
        /// Works like InitData but builds from the snapshot OnOperationStart left in _mapConfig,
        /// passes false as ElementFactory.Create's last argument, and leaves Round alone. Targets
        /// are reloaded from StageInfo, so their counts go back to the stage's starting values, not
        /// to the values before the undone move.
        /// </summary>
        private void RecoverData()
        {
            Singleton<IdiomModel>.Instance.StepLeft--;
            for (int i = 0; i < _mapConfig.Elements.Count; i++)
            {
                if (!elements.ContainsKey(i))
                {
                    ElementConfig eleConfig = _mapConfig.Elements[i];
                    ElementFactory.Create(i, eleConfig, _positions[i], this.GameController.root, false);
                }
            }

            StageTarget.Clear();
            for (int i = 0; i < StageInfo.TargetId.Length; i++)
            {
                int id = StageInfo.TargetId[i];
                StageTarget[id] = StageInfo.TargetNum[i];
            }
        }

        /// <summary>
        /// x is the column and y is the row counted from the bottom. With Column 7, id 16 gives (2,
        /// 2).
        /// </summary>
        public Vector2 IdToCoord(int id)
        {
            int x = id % Column;
            int y = id / Column;

            return new Vector2(x, y);
        }
        /// <summary>
        /// id 4格方块的下方没有其他的方块吗
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ReachToLastLayer(int id)
        {
            // Checks the cells below id in the same column, from row 0 up to the row underneath.
            // Any present element other than NotExist makes the result false, so missing cells and
            // NotExist holes both count as free. For a bottom-row id the loop never runs and the
            // result is true.
            Vector2 coord = IdToCoord(id);
            for (int i = 0; i < coord.y; i++)
            {
                int checkId = CoordToId(new Vector2(coord.x, i));

                if (elements.ContainsKey(checkId))
                {
                    if (!(elements[checkId] is NotExist))
                        return false;
                }
            }

            return true;
        }

        public int CoordToId(Vector2 coord)
        {
            // Inverse of IdToCoord; the casts truncate fractional coordinates toward zero.
            return (int)coord.x + (int)coord.y * Column;
        }

        /// <summary>
        /// Centres the grid on the world origin. With Column 7 and Utils.Width 1, startX is −3.5
        /// and column 0's centre is at −3.0. Each row up gets a z 0.1 smaller, so higher rows sit
        /// at lower z.
        /// </summary>
        private void CalculatePosition()
        {
            float startX = -Utils.Width * Column / 2;
            float startY = -Utils.Height * Row / 2;
            Vector3 startPos = new Vector3(startX, startY, 0);

            for (int r = 0; r < _mapConfig.Row; r++)
            {
                for (int c = 0; c < _mapConfig.Column; c++)
                {
                    int id = r * Column + c;

                    _positions[id] = startPos + Vector3.right * (c + 0.5f) * Utils.Width + Vector3.up * (r + 0.5f) * Utils.Height + Vector3.back * 0.1f * IdToCoord(id).y;
                }
            }
        }

        /// <summary>
        ///  判断是否存在元素
        /// </summary> 
        public bool HaveElement(int id)
        {
            // Checks only the key, so Blank and NotExist elements count as present.
            return elements.ContainsKey(id);
        }

        public bool HaveBubble(int id)
        {
            // The id must be in _bubbles and hold a Bubble; a Cage at the same id gives false.
            return _bubbles.ContainsKey(id) && _bubbles[id] is Bubble;
        }

        public bool HaveCage(int id)
        {
            return _bubbles.ContainsKey(id) && _bubbles[id] is Cage;
        }

        /// <summary>
        /// 用于蜂蜜
        /// </summary>
        /// <param name="id"></param>
        /// <param name="element"></param>
        public void AddToDelayReplacement(int id, Element element)
        {
            // The element takes the target cell's id here, even though it is not yet placed in
            // elements.
            backup[id] = element;
            element.Id = id;
        }

        private void RemoveFromBackup(int id)
        {
            backup.Remove(id);
        }

        /// <summary>
        /// Puts element at id. If the cell is taken and the new element is a Blank, the Blank's
        /// GameObject is destroyed and the occupant stays. Otherwise the occupant's GameObject is
        /// destroyed and the occupant is removed, which records it in RoundEliminates unless it is
        /// a Blank. The new element is then stored and given the id.
        /// </summary>
        public void ReplaceSetElementAt(int id, Element element)
        {
            if (elements.ContainsKey(id))
            {
                if (element is Blank)
                {
                    GameObjectHelper.Destroy(element.gameObject);
                    return;
                }

                if (elements[id] != null)
                {
                    GameObjectHelper.Destroy(elements[id].gameObject);
                }
                RemoveElementById(id);
            }

            // SetElementById uses Dictionary.Add, so for a 2x2 element its other three cells must
            // already be free or Add throws.
            SetElementById(id, element);
            element.Id = id;
        }

        public void SetBubbleAt(int id, Element bubble)
        {
            _bubbles[id] = bubble;
            bubble.Id = id;
        }

        /// <summary>
        /// Registers the element under id and, for a 2x2 element, also under the cells to the
        /// right, above and above-right, all pointing to the same object.
        /// </summary>
        private void SetElementById(int id, Element element)
        {
            // Add throws ArgumentException when id is already a key, so callers remove the
            // occupant first.
            elements.Add(id, element);
            if (element.Size == 4)
            {
                elements.Add(RightOf(id), element);
                elements.Add(UpOf(id), element);
                elements.Add(RightOf(UpOf(id)), element);
            }
        }

        private void SetElementByCoord(Vector2 coord, Element element)
        {
            SetElementById(CoordToId(coord), element);
        }

        /// <summary>
        /// An empty id returns without doing anything. A removed non-Blank element is recorded for
        /// the current operation's jelly check.
        /// </summary>
        public void RemoveElementById(int id)
        {
            Element src = GetElementAt(id);
            if (src == null)
                return;

            if (!(src is Blank))
            {
                RoundEliminates.Add(src);
            }

            elements.Remove(id);

            // The three extra keys are computed from id, so id must be the 2x2 element's
            // bottom-left cell; any other cell would remove the wrong neighbours.
            if (src.Size == 4)
            {
                elements.Remove(RightOf(id));
                elements.Remove(UpOf(id));
                elements.Remove(UpOf(RightOf(id)));
            }

        }
        public void RemoveElementByCoord(Vector2 coord)
        {
            RemoveElementById(CoordToId(coord));
        }
        public Element GetElementAt(int id)
        {
            // Returns null instead of throwing for an empty id or an id off the board.
            if (elements.ContainsKey(id))
            {
                return elements[id];
            }

            return null;
        }

        /// <summary>
        /// For a 2x2 element at its bottom-left id, this returns the centre of the block. Anchor
        /// centre (−3, −4) with right (−2, −4) and up (−3, −3) gives (−2.5, −3.5), with z left at
        /// 0. An element must be present at id, because its Size is read first.
        /// </summary>
        public Vector3 GetPositionAt(int id)
        {
            Vector3 result;
            if (GetElementAt(id).Size == 4)
            {
                // 需要获取四格中心的位置
                int right = RightOf(id);
                int up = UpOf(id);
                result = new Vector3((_positions[id].x + _positions[right].x) / 2, (_positions[id].y + _positions[up].y) / 2);
            }
            else
            {
                result = _positions[id];
            }

            return result;
        }

        public Vector3 GetPositionForGodSkill(int id)
        {
            // The element's transform is read first, so an element must be present at id.
            Element element = GetElementAt(id);
            Vector3 position = element.transform.position;
            // Both branches return the centre of the cell passed in, so a 2x2 element yields its
            // anchor cell's centre, not the block's centre.
            if (element.Size == 4)
            {
                position = _positions[id];
            }
            else
            {
                position = _positions[id];
            }

            return position;
        }

        /// <summary>
        /// Each of these four returns −1 instead of an id when the step would leave the board. That
        /// matches the stop signal FindByMoving checks.
        /// </summary>
        public int LeftOf(int id)
        {
            if (IdToCoord(id).x <= 0)
            {
                return -1;
            }
            return id - 1;
        }

        public int RightOf(int id)
        {
            if (IdToCoord(id).x >= Column - 1)
            {
                return -1;
            }
            return id + 1;
        }

        public int UpOf(int id)
        {
            if (IdToCoord(id).y >= Row - 1)
            {
                return -1;
            }
            return id + Column;
        }

        public int DownOf(int id)
        {
            if (IdToCoord(id).y <= 0)
            {
                return -1;
            }
            return id - Column;
        }


        /// <summary>
        /// Runs in two passes: first it clears every element's Group, then it flood-fills from each
        /// element that still has none. The clearing pass is needed because _ReGroup only takes in
        /// neighbours whose Group is null, so old groups would block new fills. A 2x2 element is
        /// seen under each of its ids but grouped once, since its Group is already set after the
        /// first visit.
        /// </summary>
        public void ReGroup()
        {
            for (int currentIndex = 0; currentIndex < Row * Column; currentIndex++)
            {
                Element element = GetElementAt(currentIndex);
                if (element == null) continue;

                element.Group = null;
            }

            brickGroups.Clear();

            for (int currentIndex = 0; currentIndex < Row * Column; currentIndex++)
            {
                Element element = GetElementAt(currentIndex);
                if (element != null && element.Group == null)
                {
                    _ReGroup(element);
                }
            }
        }

        public int DistanceBetween(int id1, int id2)
        {
            // Counts columns plus rows apart. With Column 7, ids 3 and 17 are both in column 3, in
            // rows 0 and 2, so the distance is 2.
            int columnDistance = System.Math.Abs(id1 % Column - id2 % Column);
            int lineDistance = System.Math.Abs(id1 / Column - id2 / Column);

            return columnDistance + lineDistance;
        }

        /// <summary>
        /// Adds every element the filter accepts for src to the caller's set. A 2x2 element is
        /// tested once per cell it covers, and the set keeps a single copy.
        /// </summary>
        public void FindByFilter(Element src, ElementFilter elementFilter, Set<Element> elements)
        {
            for (int currentIndex = 0; currentIndex < Row * Column; currentIndex++)
            {
                Element element = GetElementAt(currentIndex);
                if (element == null)
                    continue;
                if (elementFilter.filter(src, element))
                {
                    elements.Add(element);
                }
            }
        }

        /// <summary>
        /// Collects IHurtAble elements in an x by y block around id. The start is x / 2 steps left
        /// and then y / 2 steps down, each stopping at the edge. With x = 3 and y = 3 the block is
        /// centred on id; for an id in column 0 it covers columns 0 to 2. At the right or top edge,
        /// clamped steps repeat the last column or row, and the set drops the repeats.
        /// </summary>
        public void FindByWidthHeight(int id, int x, int y, Set<Element> elements)
        {
            int startId = FindByMoving(FindByMoving(id, LeftOf, x / 2), DownOf, y / 2);

            for (int i = 0; i < x; i++)
            {
                int columnBottom = FindByMoving(startId, RightOf, i);
                for (int j = 0; j < y; j++)
                {
                    int cellId = FindByMoving(columnBottom, UpOf, j);
                    Element element = GetElementAt(cellId);
                    if (element is IHurtAble)
                        elements.Add(element);
                }
            }
        }

        public void FindRow(int id, Set<Element> elements)
        {
            // Walks left to the first cell of the row. GetElementAt then gives null for empty
            // cells, and that null is added to the set; HurtElements skips null entries.
            int row = id;
            while (LeftOf(row) != -1)
            {
                row = LeftOf(row);
            }

            for (int i = 0; i < Column; i++)
            {
                elements.Add(GetElementAt(row + i));
            }
        }

        public void FindColumn(int id, Set<Element> elements)
        {
            // Walks down to row 0 of the column, then adds one entry per row, with null for empty
            // cells as in FindRow.
            int column = id;
            while (DownOf(column) != -1)
            {
                column = DownOf(column);
            }

            for (int i = 0; i < Row; i++)
            {
                elements.Add(GetElementAt(column + i * Column));
            }
        }

        /// <summary>
        /// Applies search up to times, stopping at the last id still on the board when search
        /// returns −1. With times 0 it returns id unchanged.
        /// </summary>
        private int FindByMoving(int id, Search search, int times)
        {
            int newId = id;
            for (int i = 0; i < times; i++)
            {
                int result = search(newId);
                if (result == -1)
                {
                    break;
                }
                newId = result;
            }
            return newId;
        }

        private void SwapElement(Vector2 src, Vector2 dst)
        {
            SwapElementById(CoordToId(src), CoordToId(dst));
        }

        /// <summary>
        /// Moves src into an empty or Blank cell. A Blank target is destroyed and unregistered, and
        /// any other occupant throws ArgumentException. Dictionary entries move only for
        /// single-cell elements; for a 2x2 element only Id changes, and ReBuildData moves those
        /// blocks through RemoveElementById and SetElementById instead.
        /// </summary>
        private void SwapElementById(int srcId, int dstId)
        {
            Element src = GetElementAt(srcId);
            Element dst = GetElementAt(dstId);
            if (dst is Blank)
            {
                GameObjectHelper.Destroy(dst.gameObject);
                elements.Remove(dst.Id);
            }
            else if (dst != null)
            {
                throw new ArgumentException();
            }

            src.Id = dstId;

            if (src.Size == 1)
            {
                elements[dstId] = src;
                elements.Remove(srcId);
            }
        }

        /// <summary>
        /// Applies gravity and then refills. The scan runs rows bottom to top, each left to right,
        /// so an element sees the free cells left behind by the cells beneath it as they settle.
        /// blanks holds cells free to fill (missing or Blank), notExists holds board holes that
        /// falling single cells pass through, and checkedElements makes each 2x2 element handled
        /// once, at its bottom-left cell, which the scan reaches first.
        /// </summary>
        public void ReBuildData()
        {
            Set<Vector2> blanks = new Set<Vector2>();

            Set<Vector2> notExists = new Set<Vector2>();

            Set<Element> checkedElements = new Set<Element>();

            for (int row = 0; row < Row; row++)
            {
                for (int column = 0; column < Column; column++)
                {
                    int currentId = row * Column + column;
                    Vector2 coord = IdToCoord(currentId);
                    Element element = GetElementAt(currentId);
                    if (element == null || element is Blank)
                    {
                        blanks.Add(coord);
                        continue;
                    }

                    if (checkedElements.Contains(element))
                        continue;

                    if (element is NotExist)
                    {
                        notExists.Add(element.Coord);
                        continue;
                    }

                    checkedElements.Add(element);

                    // An element that cannot fall, or is caged, stays put. Every still-free cell
                    // below it in the column gets a Blank element and leaves blanks, so nothing
                    // falls or spawns beneath it.
                    if (!(element is FallableElement) || element.HaveCage())
                    {
                        // 无法下落，不处理
                        for (int currentDrop = 0; currentDrop < coord.y; currentDrop++)
                        {
                            Vector2 helpPosition = new Vector2(coord.x, currentDrop);
                            if (blanks.Contains(helpPosition))
                            {
                                blanks.Remove(helpPosition);
                                int blankId = CoordToId(helpPosition);
                                ElementFactory.Create(blankId, new ElementConfig(ElementType.Blank), _positions[blankId], GameController.root);
                            }
                        }

                        continue;

                    }
                    else
                    {

                        bool doChange = false;
                        //  依然下落
                        // 逐一向下寻找空位置占据
                        switch (element.Size)
                        {
                            case 1:
                                Stack<Vector2> helpStackSingle = new Stack<Vector2>();
                                // Scans down from the row below, skipping NotExist holes and
                                // stacking free cells until it meets anything else. The top of the
                                // stack is the lowest free cell. Example: with free cells at rows
                                // 2 and 1 and an element at row 0, an element at row 3 moves to
                                // row 1.
                                for (int i = (int)coord.y - 1; i >= 0; i--)
                                {
                                    Vector2 helpPosition = new Vector2(coord.x, i);

                                    if (notExists.Contains(helpPosition))
                                        continue;

                                    if (blanks.Contains(helpPosition))
                                    {
                                        helpStackSingle.Push(helpPosition);
                                        continue;
                                    }

                                    break;
                                }

                                if (helpStackSingle.Count > 0)
                                {
                                    Vector2 target = helpStackSingle.Pop();
                                    SwapElement(coord, target);
                                    blanks.Remove(target);
                                    // The cell just left becomes free for elements higher up,
                                    // which the scan reaches later.
                                    blanks.Add(coord);
                                    doChange = true;
                                }

                                break;

                            case 4:

                                Stack<Vector2> helpStackBlock = new Stack<Vector2>();
                                // A 2x2 block keeps descending only while both cells beneath it
                                // are free. NotExist holes are not skipped here, so they stop it.
                                for (int i = (int)coord.y - 1; i >= 0; i--)
                                {
                                    Vector2 belowLeft = new Vector2(coord.x, i);
                                    Vector2 belowRight = new Vector2(coord.x + 1, i);

                                    if (!(blanks.Contains(belowLeft) && blanks.Contains(belowRight)))
                                        break;

                                    helpStackBlock.Push(belowLeft);
                                }

                                // 巧克力向下
                                if (helpStackBlock.Count > 0)
                                {
                                    doChange = true;
                                    Vector2 s1 = helpStackBlock.Pop();
                                    Vector2 s2 = s1 + Vector2.right;

                                    Vector2 from11 = coord;
                                    Vector2 from12 = from11 + Vector2.right;
                                    Vector2 from21 = from11 + Vector2.up;
                                    Vector2 from22 = from11 + Vector2.up + Vector2.right;

                                    Vector2 to11 = s1;
                                    Vector2 to12 = s2;
                                    Vector2 to21 = s1 + Vector2.up;
                                    Vector2 to22 = s2 + Vector2.up;

                                    // Removing at the bottom-left cell unregisters all four cells.
                                    // Removing the target cells afterwards clears any Blank
                                    // elements still registered there.
                                    RemoveElementByCoord(from11);
                                    // When the block drops one row, to21 and to22 are the same
                                    // cells as from11 and from12. The old cells go into blanks
                                    // before the target cells leave it, so those shared cells end
                                    // up occupied.
                                    blanks.Add(from21);
                                    blanks.Add(from22);
                                    blanks.Add(from11);
                                    blanks.Add(from12);

                                    RemoveElementByCoord(to11);
                                    RemoveElementByCoord(to12);
                                    RemoveElementByCoord(to21);
                                    RemoveElementByCoord(to22);

                                    SetElementByCoord(to11, element);
                                    blanks.Remove(to11);
                                    blanks.Remove(to12);
                                    blanks.Remove(to21);
                                    blanks.Remove(to22);
                                    element.Id = CoordToId(s1);
                                }

                                // The cells beneath the block in both its columns are taken out of
                                // blanks, whether or not it moved, so the refill pass spawns
                                // nothing under it.
                                Vector2 newCoord = IdToCoord(element.Id);
                                for (int i = 0; i < newCoord.y; i++)
                                {
                                    Vector2 point1 = new Vector2(newCoord.x, i);
                                    Vector2 point2 = new Vector2(newCoord.x + 1, i);

                                    if (blanks.Contains(point1))
                                        blanks.Remove(point1);
                                    if (blanks.Contains(point2))
                                        blanks.Remove(point2);
                                }

                                break;
                        }

                        // Only elements that changed cells are animated, toward the centre of
                        // their new cell.
                        if (doChange)
                        {
                            ((FallableElement)element).DropTo(_positions[element.Id]);
                        }
                    }
                }

            }

            //补齐数据
            foreach (Vector2 blankCoord in blanks)
            {
                // Each remaining free cell gets a new element of RandomType. It is spawned 10
                // units above its cell and dropped into place if it is fallable.
                int id = CoordToId(blankCoord);
                ElementType randomType = RandomType();
                try
                {
                    ElementConfig config;
                    // 喷射只会生成在1格中，不会生成大于1格的喷射
                    if(randomType == ElementType.Sphere)
                    {
                        config = new ElementConfig(randomType, 1, ElementColor.Random);
                    }
                    else
                    {
                        config = new ElementConfig(randomType);
                    }
                    
                    var result = ElementFactory.Create(id, config, _positions[id] + Vector3.up * 10, GameController.root);

                    if (result is FallableElement)
                        ((FallableElement)result).DropTo(_positions[id], true);
                }
                catch (Exception e)
                {
                    // The exception and the chosen type are written out, and the exception is
                    // rethrown so it still propagates.
                    Console.WriteLine(e);
                    Console.WriteLine(randomType);
                    throw;
                }
            }

            // Groups are rebuilt because elements have changed cells.
            ReGroup();
        }

        /// <summary>
        /// Snapshots the board into a new MapConfig that replaces _mapConfig; RecoverData rebuilds
        /// from it on undo. It then clears the elimination record, counts the operation, allows one
        /// undo and spends a step.
        /// </summary>
        public void OnOperationStart()
        {
            MapConfig mapConfig = new MapConfig();

            mapConfig.Column = _mapConfig.Column;
            mapConfig.Row = _mapConfig.Row;
            mapConfig.Elements = new List<ElementConfig>();

            _mapConfig = mapConfig;

            List<Element> checkIgnore = new List<Element>();

            for (int i = 0; i < Column * Row; i++)
            {
                ElementConfig _elementConfig;
                // A missing cell becomes a Blank entry with −1. Any further cell of an element
                // already recorded, such as the other three cells of a 2x2 element, becomes an
                // Ignore entry, so the list keeps exactly one entry per cell in id order.
                if (!elements.ContainsKey(i))
                {
                    // 空
                    _elementConfig = new ElementConfig(ElementType.Blank, -1);
                }
                else
                {
                    Element element = elements[i];
                    if (checkIgnore.Contains(element))
                    {
                        // 被占用
                        _elementConfig = new ElementConfig(ElementType.Ignore, -1, ElementColor.Basic, BubbleType.NotExist);
                    }
                    else
                    {
                        // 第一个匹配的位置
                        string[] fullName = element.GetType().ToString().Split('.');
                        // The type comes from the last part of the runtime class name, parsed into
                        // ElementType. Every Element subclass reaching here therefore needs an
                        // ElementType member with the same name, or Enum.Parse throws.
                        string name = fullName[fullName.Length - 1];
                        BubbleType bubbleType = BubbleType.NotExist;
                        if (element.HaveBubble())
                        {
                            bubbleType = BubbleType.Bubble;
                        }
                        else if (element.HaveCage())
                        {
                            bubbleType = BubbleType.Cage;
                        }
                        _elementConfig = new ElementConfig((ElementType)Enum.Parse(typeof(ElementType), name), element.Hp, element.Color, bubbleType);
                        checkIgnore.Add(element);
                    }
                    
                }
               
                _mapConfig.Elements.Add(_elementConfig);
            }
            // This starts the per-operation elimination record that OnOperationEnd reads.
            RoundEliminates.Clear();

            Round++;
            canResetFromLast = true;
            Singleton<IdiomModel>.Instance.StepLeft--;

            // The countdown effects play only when exactly 5 or 10 steps remain after this one is
            // spent.
            if ( Singleton<IdiomModel>.Instance.StepLeft == 5)
            {
                RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_daoshu5bu.prefab",true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer,  (bool ok,UnityEngine.Object go1) =>
                {
                    if (ok)
                    {
                        (go1 as GameObject).transform.position = Vector3.zero;
                    }
                });
            }
            if (Singleton<IdiomModel>.Instance.StepLeft == 10)
            {
                RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_daoshu10bu.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (bool ok, UnityEngine.Object go1) =>
                {
                    if (ok)
                    {
                        (go1 as GameObject).transform.position = Vector3.zero;
                    }
                });
            }
        }

        public void OnOperationEnd()
        {
            // Clearing this first lets the next operation hurt each cell again from the same
            // sources.
            HurtFromCacheClear();

            if (AreAllTargetClear())
            {
                Debug.LogFormat("目标完成");
            }
            // haveEnd makes a 2x2 element get OnOperationEnd and its RoundHurted reset only once,
            // although it sits under four ids.
            List<Element> haveEnd = new List<Element>();
            for (int i = 0; i < Row * Column; i++)
            {
                Element element = GetElementAt(i);
                if (element == null) continue;
                if (haveEnd.Contains(element))
                    continue;

                haveEnd.Add(GetElementAt(i));
                elements[i].OnOperationEnd();
                element.RoundHurted = false;
            }

            // 判断是否有果冻消除，没有就生成一个果冻
            bool hasEliminatedJelly = false;

            foreach (var item in this.RoundEliminates)
            {
                if(item is Jelly)
                {
                    hasEliminatedJelly = true;
                    break;
                }
            }

            // Jelly spreads only when no jelly was eliminated during this operation. A random
            // jelly with a brick or blank neighbour turns one such neighbour cell into a new
            // jelly. The jelly target count then rises by one, so StageTarget must already contain
            // the jelly target id, or the increment throws.
            if (!hasEliminatedJelly)
            {
                var allJelly = Find<Jelly>(element => (element as Jelly).HaveBrickOrBlankNeighbour());

                if(allJelly.Count > 0)
                {
                    int r = UnityEngine.Random.Range(0, allJelly.Count);
                    var brickNeigbours = allJelly[r].GetNeighboursByType<Brick>();
                    int brickNeigboursCount = brickNeigbours.Count();
                    r = UnityEngine.Random.Range(0, brickNeigboursCount);
                    // The list holds blank neighbours too, so a jelly next to blanks only spreads
                    // into a blank.
                    int newJellyPos = brickNeigbours[r];

                    ElementFactory.Create(newJellyPos, new ElementConfig(ElementType.Jelly), _positions[newJellyPos], this.GameController.root);

                    // 刷一次新的果冻后相关的处理
                    Singleton<IdiomModel>.Instance.AddJellyNum();
                    int targetId = Utils.GetTargetIdByTypeAndColor((int)ElementType.Jelly, 0);
                    StageTarget[targetId]++;
                    ReGroup();
                }
            }

            // 判断是否游戏结束
            // 没有可爆炸与连通块
            var allExplodeElements = Find<ExplodeAbleElement>();
            // The board counts as stuck when there is no explodable element and every brick's
            // group has at most one member. That ends the game through GameController.GameOver and
            // raises the skill-reorder event.
            bool canExplode = allExplodeElements.Count() > 0;
            var allBricks = Find<Brick>();
            bool clear = true;
            foreach (var item in allBricks)
            {
                if (item.Group.Count() > 1)
                {
                    clear = false;
                    break;
                }
            }

            // 考虑游戏失败与赢得情况
            if (!canExplode && clear)
            {
                this.GameController.GameOver();

                Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_SkillReorder);
            }

            // Running out of steps starts GameFail. This test is independent of the stuck test, so
            // both can fire in the same call.
            if(Singleton<IdiomModel>.Instance.StepLeft == 0)
            {
                ContextEntranceUtils.StaticStartCoroutine(GameFail());
            }
            
        }

        public IEnumerator GameFail()
        {
            // First waits until the controller reports it can end the game, then adds half a
            // second. The quit signal goes out only if the targets were not all reached in the
            // meantime, since UpdateTarget sets GameOver in that case.
            yield return new WaitUntil(SingletonMonoBehaviour<GameController>.Instance.CanGameOver);
            yield return new WaitForSeconds(0.5f);
            if(GameState != GameStates.GameOver)
            { 
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomQuitGameSignal.Dispatch();
            }
        }

        private List<T> Find<T>(Filter filter = null) where T : Element
        {
            List<T> result = new List<T>();
            // Walks the dictionary's values, so a 2x2 element of type T appears once per cell it
            // covers. The filter runs only on elements of type T.
            foreach (var item in elements)
            {
                Element element = item.Value;
                if (element is T)
                {
                    if (filter == null || filter(element))
                        result.Add(element as T);
                }
            }
            return result;
        }

        public void RandomGen1Bubble()
        {
            // Needs at least one brick with neither bubble nor cage; otherwise index 0 goes into
            // an empty list and throws.
            List<Brick> allBricks = Find<Brick>((Element element) => { return !element.HaveBubble() && !element.HaveCage(); });
            int index = UnityEngine.Random.Range(0, allBricks.Count);
            int id = allBricks[index].Id;
            ElementFactory.CreateBubble(id, BubbleType.Bubble, _positions[id], this.GameController.root);
        }

        /// <summary>
        /// Shuffles every brick not held by a cage. For each position i where the two lists hold
        /// different bricks, the bricks trade cells through _swap. Each moved brick, together with
        /// the local position of the brick it traded with, is recorded before that swap. Groups are
        /// rebuilt afterwards, because bricks have changed neighbours.
        /// </summary>
        public void ReOrderBricks()
        {
            List<Brick> allBricks = Find<Brick>((Element element) => { return !element.HaveCage(); });

            List<Brick> shuffledBricks = new List<Brick>();
            foreach (Brick brick in allBricks)
            {
                shuffledBricks.Add(brick);
            }

            Utils.ShuffleList(shuffledBricks);

            List<Brick> tweenBricks = new List<Brick>();
            List<Vector3> tweenPos = new List<Vector3>();

            for (int i = 0; i < allBricks.Count(); i++)
            {
                Brick brick = allBricks[i];
                Brick shuffledBrick = shuffledBricks[i];

                if (brick.Id != shuffledBrick.Id)
                {
                    tweenBricks.Add(shuffledBrick);
                    tweenPos.Add(brick.transform.localPosition);
                    _swap(brick, shuffledBrick);
                }
            }
            ReGroup();

            this.GameController.StartCoroutine(PlayReOrderEffect(tweenBricks, tweenPos));
        }

        private IEnumerator PlayReOrderEffect(List<Brick> bricks, List<Vector3> pos)
        {
            // Each brick's current local position is its resting point. The brick jumps to a
            // random point in the box spanned by ±x and ±y of that point and tweens back with
            // InOutBack. For resting point (2, −1), the start has x in [−2, 2] and y in [−1, 1].
            // The coroutine ends at once, and DOTween runs the tweens.
            for (int i = 0; i < bricks.Count; i++)
            {
                var normalPos = bricks[i].transform.localPosition;
                bricks[i].transform.localPosition = new Vector3(UnityEngine.Random.Range(-normalPos.x, normalPos.x), UnityEngine.Random.Range(-normalPos.y, normalPos.y));
                bricks[i].transform.DOLocalMove(normalPos, Utils.ReOrderShakeDuration).SetEase(Ease.InOutBack);
            }

            yield break;
        }

        /// <summary>
        /// Exchanges the two bricks' ids, snaps each to the centre of its new cell, and points both
        /// dictionary entries at the brick that now holds them. It handles single-cell bricks only.
        /// </summary>
        private void _swap(Brick first, Brick second)
        {
            int id = first.Id;
            first.Id = second.Id;
            second.Id = id;

            first.transform.position = _positions[first.Id];
            second.transform.position = _positions[second.Id];

            elements.Remove(first.Id);
            elements.Remove(second.Id);

            elements[first.Id] = first;
            elements[second.Id] = second;
        }

        /// <summary>
        /// A hurt with no source always counts. Otherwise each pair of cell id and source counts
        /// once, until OnOperationEnd clears the cache.
        /// </summary>
        private bool CheckHurtFromEffective(int id, GameObject hurtFrom)
        {
            if (hurtFrom != null)
            {
                if (hurtFromCache.Contains(id, hurtFrom))
                {
                    return false;
                }
                else
                {
                    hurtFromCache.Add(id, hurtFrom);
                    return true;
                }
            }
         
            return true;
        }

        private void HurtFromCacheClear()
        {
            hurtFromCache.Clear();
        }

        private void HurtElementAt(int id, GameObject hurtFrom = null)
        {

            // hurtFrom一般有两个功能，有的为了砸击防重复，有的为了添加音效委托特殊类型的判定
            if (!CheckHurtFromEffective(id, hurtFrom))
            {
                return;
            }

            // The source is recorded for this id even when the cell turns out to be empty.
            Element element = GetElementAt(id);
            if (element == null)
            {
                return;
            }

            // 选择了移除冰块效果，这里的逻辑专注于砖块
            if (element is Brick && element.HaveCage())
            {
                // On a caged brick, a hit removes the cage flag, destroys the cage object and
                // damages the cage entry, and the brick itself takes no damage from this hit.
                element.Status &= ~ElementStatus.CageStatus;
                //冰块掉落
                GameObjectHelper.Destroy(_bubbles[id].gameObject);
                Utils.GetTargetIdByTypeAndColor((int)ElementType.Cage, 0);

                _bubbles[id].DoDamage();

            }
            else
            {
                element.DoDamage();
            }

            // Elements that survive stay in place; only dead elements go on to bubble damage,
            // scoring and removal.
            if (!element.IsDead())
            {
                return;
            }

            // A bubble under a destroyed brick or explodable element takes a hit too.
            if (element is Brick || element is ExplodeAbleElement)
            {
                if (HaveBubble(id))
                {
                    Utils.GetTargetIdByTypeAndColor((int)ElementType.Bubble, 0);

                    _bubbles[id].DoDamage();
                }
            }

            Utils.GetTargetIdByTypeAndColor((int)element.GetElementType(), (int)element.Color);

            Singleton<IdiomModel>.Instance.CalcScore(false);

            // DestroyElement is called on the element, and then RemoveElementById unregisters it
            // and records it in RoundEliminates.
            element.DestroyElement();
            RemoveElementById(id);
        }

        public void UpdateTarget(int targetId)
        {
            // A count never goes below 0, and an id that is not a target only triggers the check
            // below.
            if (StageTarget.ContainsKey(targetId) && StageTarget[targetId] > 0)
            {
                StageTarget[targetId]--;
            }

            bool shouldGameOver = true;
            foreach (var kv in StageTarget)
            {
                if (kv.Value > 0)
                {
                    shouldGameOver = false;
                }
            }

            // When every count is 0, GameState becomes GameOver. From then on RandomType returns
            // only bricks and GameFail sends no quit signal. With no targets at all, any call sets
            // GameOver.
            if (shouldGameOver)
            {
                GameState = GameStates.GameOver;
                Debug.LogFormat("目标达成，游戏结束");
            }
        }
        public bool IsTarget(int targetId)
        {
            return StageTarget.ContainsKey(targetId);
        }
        public bool IsTargetClear(int targetId)
        {
            // False for ids that are not targets.
            return StageTarget.ContainsKey(targetId) && StageTarget[targetId] == 0;
        }

        public bool AreAllTargetClear()
        {
            // Returns true when there are no targets.
            bool areClear = true;
            foreach (var kv in StageTarget)
            {
                if (kv.Value > 0)
                {
                    areClear = false;
                    break;
                }
            }

            return areClear;
        }

        public void RemoveBubbleAt(int id)
        {
            // id must have an overlay, or the indexer throws.
            GameObjectHelper.Destroy(_bubbles[id].gameObject);
            _bubbles.Remove(id);
        }

        public void HurtElements(Set<Element> _elements, GameObject hurtFrom = null)
        {
            // Runs once per call, before any element in the set is hurt.
            Singleton<IdiomModel>.Instance.PlayKCDog("xiaochu", false);
            foreach (Element element in _elements)
            {
                // Null entries from FindRow and FindColumn, and elements already marked Replaced,
                // are skipped.
                if (element == null ||  element.HaveStatus(ElementStatus.Replaced))
                    continue;
                HurtElementAt(element.Id, hurtFrom);

                // After the hurt, a waiting backup element for this id takes over the cell, and
                // its guide is started on the element now stored there.
                if (backup.ContainsKey(element.Id))
                {
                    ReplaceSetElementAt(element.Id, backup[element.Id]);
                    RemoveFromBackup(element.Id);
                    elements[element.Id].InitGuide();
                }
            }

        }

        public bool HaveNoneNormalElement()
        {
            for (int i = 0; i < Row * Column; i++)
            {
                // Any status other than exactly Normal or Falling counts, including a combination
                // of status flags.
                if (GetElementAt(i) != null && elements[i].Status != ElementStatus.Normal && elements[i].Status != ElementStatus.Falling)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Breadth-first flood fill from startElement over its left, right, up and down neighbours.
        /// A neighbour joins when GroupCompatibleWith accepts it and it has no group yet. Each
        /// element is given the group as it is enqueued, so no element is queued twice.
        /// </summary>
        private Group _ReGroup(Element startElement)
        {
            Group group = new Group();

            startElement.Group = group;

            Queue<Element> helperQueue = new Queue<Element>();
            helperQueue.Enqueue(startElement);

            while (helperQueue.Count > 0)
            {
                Element currentElement = helperQueue.Dequeue();
                for (int i = 0; i < 4; i++)
                {
                    Element neighbourElement = null;
                    switch (i)
                    {
                        case 0:
                            neighbourElement = currentElement.Left();
                            break;
                        case 1:
                            neighbourElement = currentElement.Right();
                            break;
                        case 2:
                            neighbourElement = currentElement.Up();
                            break;
                        case 3:
                            neighbourElement = currentElement.Down();
                            break;
                    }

                    if (neighbourElement != null && currentElement.GroupCompatibleWith(neighbourElement) && neighbourElement.Group == null)
                    {
                        helperQueue.Enqueue(neighbourElement);
                        neighbourElement.Group = group;
                    }
                }
            }

            // Only brick groups with two or more members are kept for RandomBrickGroup.
            // AfterFullFill runs on every group, once the fill is complete.
            if (startElement is Brick && group.Count() >= 2)
            {
                brickGroups.Add(group);
            }
            //  执行进一步转型。
            group.AfterFullFill();

            return group;
        }


        public int[] GetExplodeEffectAt<T>(int Id) where T : ExplodeAbleElement
        {
            // The element at Id must be an ExplodeAbleElement; the result is its skill effect and
            // its colour as two ints, in that order.
            Element element = GetElementAt(Id);


            ElementColor color = element.Color;

            SkillEffect skillEffect = (element as ExplodeAbleElement).GetSkillEffect();

            return new int[]{
                (int)skillEffect,
                (int)color
            };
        }

        public void RandomBrickGroup()
        {
            // Needs at least one stored brick group, or index 0 goes into an empty list.
            int r = UnityEngine.Random.Range(0, brickGroups.Count);
            brickGroups[r].Tips();
        }

        public Vector3 GetColumnTop(int id)
        {
            // Starts at the top row and moves down past NotExist cells. Every cell it reads must
            // be a key in elements, and the column needs at least one cell that is not NotExist.
            // It returns the world position of the first other element.
            int column = id % Column;
            int row = Row - 1;
            while (elements[row * Column + column] is NotExist)
            {
                row--;
            }
            return elements[row * Column + column].transform.position;
        }

        public Vector3 RandomDestroyFadePosition()
        {
            // Random.Range with int bounds gives 0 to 4. 0 is the origin, and 1 to 4 are the
            // elements at the bottom-left, bottom-right, top-left and top-right cells, which must
            // all be present.
            switch (UnityEngine.Random.Range(0, 5))
            {
                case 0:
                    return new Vector3(0, 0);
                case 1:
                    return GetElementAt(0).transform.position;
                case 2:
                    return GetElementAt(Column - 1).transform.position;
                case 3:
                    return GetElementAt((Column) * (Row - 1)).transform.position;
                case 4:
                    return GetElementAt(Row * Column - 1).transform.position;
            }

            return new Vector3(0, 0);
        }
    }
}
