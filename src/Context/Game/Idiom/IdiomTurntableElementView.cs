/*
 * Fills the turntable's slots from the turntable table. For each row, TemplateId minus one picks
 * the slot, the row's item supplies the large icon, and the row's Count is shown as the label.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomTurntableElementView : UIElementView
    {
        [AutoUIInject("Matters/MatterIconView?/Icon", 0, 8)]
        public Image[] Icons;
        [AutoUIInject("Matters/MatterIconView?/Name", 0, 8)]
        public Text[] Names;

        public IdiomTurntableElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {

        }
        public void Init()
        {
            ManagerMediator.DataManager.TableTemplatesForeach((TableTemplateZhuanPan tableRow) => {


                // TemplateId is 1-based, so row 1 fills slot 0; an id outside the arrays' length
                // would throw.
                var index = tableRow.TemplateId - 1;
                var itemTable = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(tableRow.ItemId);
                // Rows whose item is missing leave their slot untouched.
                if (itemTable == null)
                {
                    return;
                }
               

                RSpriteLoader.SetSprite(Icons[index], itemTable.BigSpriteId, true);
                LanguageManager.SetText(Names[index], tableRow.Count.ToString());
            });

        }
    }
}
