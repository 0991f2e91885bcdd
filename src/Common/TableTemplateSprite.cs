/*
 * Maps a sprite row of a sprite name and an atlas path. CalcSpriteIndex walks all loaded rows in
 * order and records each name's first template id in the static SpriteNameIds. It also numbers the
 * sprites within each run of consecutive rows that share an atlas. IsExist checks names against
 * that map, so it finds nothing until CalcSpriteIndex has run.
 */
using System;
using System.Collections.Generic;
using com.bribevex;

using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;

namespace com.bribevex.Common
{
	public class TableTemplateSprite : TableTemplateBase, ITableTemplateEnum
    {
        public static Dictionary<String, Int32> SpriteNameIds = new Dictionary<String, Int32>();
        public String SpriteName;

		public String AtlasResourcePath;

		/// <summary>
		/// Set only by CalcSpriteIndex and 0 until then.
		/// </summary>
		public Int32 SpriteIndex
		{
			get;
			private set;
		}

		public TableTemplateSprite(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

			s.Parse(LineIndex, ref SpriteName);
			s.Parse(LineIndex, ref AtlasResourcePath);
		}

		
        public string EnumString
        {
            get { return SpriteName; }
        }

		public string Comment
		{
			get { return SpriteName; }
		}

        public static void CalcSpriteIndex()
        {
            String lastAtlasName = String.Empty;
            Int32 lastSpriteIndex = -1;
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateSprite>(delegate (TableTemplateSprite template) {
                // Only the first row with a given name is recorded; later duplicates keep the
                // earlier id.
                if (!SpriteNameIds.ContainsKey(template.SpriteName)) {
                    SpriteNameIds.Add(template.SpriteName, template.TemplateId);
                }
                // Counts within consecutive rows of the same atlas: paths A, A, B, A get indexes
                // 0, 1, 0, 0.
                if (String.CompareOrdinal(template.AtlasResourcePath, lastAtlasName) == 0) {
                    lastSpriteIndex += 1;
                }
                else {
                    lastAtlasName = template.AtlasResourcePath;
                    lastSpriteIndex = 0;
                }
                template.SpriteIndex = lastSpriteIndex;
            }, null);
        }

        public static bool IsExist(String name) {
            return SpriteNameIds.ContainsKey(name);
        }
    }
}
