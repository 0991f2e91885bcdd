/*
 * Static settings and helpers for the board. Layout sizes, animation durations, layer names and
 * prefab slots are kept as mutable static fields. The helpers are a cached map-config loader, an
 * in-place list shuffle, a lookup from element type and colour to a target id, and a lookup from a
 * target id to its world-space fly position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using UnityEngine;
using Element = com.bribevex.Context.Game3D.Element;
using Random = UnityEngine.Random;

namespace com.bribevex.Context.Game3D
{
    public class Utils
    {
        public static float ComboTime = 2;
        public static float Width = 0.7f;
        public static float Height = 0.7f;

        public static float FlowDownDuration = 0.28f;
        public static float DropDownDuration = 0.2f;

        public static string BubbleLayerName = "Bubbles";
        public static string BrickLayerName = "Bricks";
        public static float ReOrderShakeDuration = 0.8f;
        public static string OtherLayerName = "Other";

        public static GameObject[] SkillGo = new GameObject[10];
        public static GameObject[] GodSkillGo = new GameObject[5];
        public static GameObject Frame;
        public static GameObject PrototypeElement;
        public static GameObject PoolTableBall;
        public static GameObject Fish;
        public static GameObject Lock;
        public static GameObject ColorCrayon;
        public static GameObject DestroyFade;
        public static Texture2D[] BGFrame = new Texture2D[6];

        public static float PixelTop = 10f;
        public static float PixelWidth = 70f;
        public static float PixelHeight = 70f;
        public static float PixelFrame = 8f;

        public static Dictionary<string, Texture> CachedTextures = new Dictionary<string, Texture>();
        private static Dictionary<string, MapConfig> cachedConfigs = new Dictionary<string, MapConfig>();
        public static float BrickScale = 0.5f;

        public static MapConfig GetConfigByMapName(string mapName)
        {
            // Names are lowercased first, so "Map1" and "map1" share one cache entry and load the
            // same Config/map1 resource.
            mapName = mapName.ToLower();
            //缓存一份，避免重复解析
            if (cachedConfigs.ContainsKey(mapName)) return cachedConfigs[mapName];

            // If the TextAsset is missing, Resources.Load returns null, reading text throws, and
            // nothing is cached.
            var config = JsonUtility.FromJson<MapConfig>(Resources.Load<TextAsset>(string.Format("Config/{0}", mapName)).text);
            cachedConfigs.Add(mapName, config);
            return config;
        }

        /// <summary>
        /// Draws random items out of the list until it is empty, then refills it in the drawn
        /// order, so the same list instance ends up shuffled; the int form of Random.Range never
        /// returns list.Count.
        /// </summary>
        public static void ShuffleList<T>(List<T> list)
        {
            var shuffledList = new List<T>();

            while (list.Count > 0)
            {
                var randIndex = Random.Range(0, list.Count());
                shuffledList.Add(list[randIndex]);
                list.RemoveAt(randIndex);
            }

            var count = shuffledList.Count();
            for (var i = 0; i < count; i++)
                list.Add(shuffledList[i]);
        }

        public static int GetTargetIdByTypeAndColor(int type, int color)
        {
            var table = ManagerMediator.DataManager.GetTable<TableTemplateTarget>();
            // Returns the first key, in the table's iteration order, whose type matches and whose
            // colour equals color or the wildcard -1. It returns -1 when nothing matches, and any
            // entry that is not a TableTemplateTarget throws.
            foreach (var item in table)
            {
                var target = item.Value as TableTemplateTarget;
                if (target == null) throw new ArgumentException();

                if (target.ElementType == type)
                {
                    if (target.ElementColor == color || target.ElementColor == -1)
                        return item.Key;
                }
            }

            return -1;
        }

        public static Vector3 GetFlyPositionByTargetId(int id)
        {
            var index = -1;
            // Finds the id's slot in TargetIds and converts the screen position stored at the same
            // index in TargetPos to world space with the main camera; an unknown id throws
            // ArgumentException.
            for (var i = 0; i < Singleton<IdiomModel>.Instance.TargetIds.Length; i++)
            {
                if (Singleton<IdiomModel>.Instance.TargetIds[i] == id)
                {
                    index = i;
                    break;
                }
            }

            if (index == -1) throw new ArgumentException();
            var targetPos = Singleton<IdiomModel>.Instance.TargetPos[index];
            return Camera.main.ScreenToWorldPoint(targetPos);
        }
    }
}
