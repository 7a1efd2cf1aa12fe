/*
 * Fills the centred weight-class scroll from the game data's weight classes and reports which
 * class is centred. Init names each scroll child after a class id, gives it a localized label and
 * hides any surplus children. SelectedWeightClassId then parses the centred child's name back into
 * an id, so Init must run before the property returns real ids.
 */
using UnityEngine;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;

namespace com.gardedex.mma.shared.model
{
    public class WeightClassSelectionController : MonoBehaviour
    {
        [SerializeField]
        private ScrollViewScaleCenteredChild _weightClassScroll;

        private List<int> _weightClassIds = new List<int>();

        public int SelectedWeightClassId {
            get {
                int weightClassId;
                if (int.TryParse(_weightClassScroll.GetCenteredObjectName(), out weightClassId))
                    return weightClassId;
                // If the centred name is not a number, the first class id is used instead, or 0
                // when Init found no classes.
                return _weightClassIds.Count > 0 ? _weightClassIds[0] : 0;
            }
        }

        public void Init() {
            _weightClassIds.Clear();
            foreach (FighterWeightClassData weightClass in Gina.Instance.GameData.WeightClassesDictionary.Values)
                _weightClassIds.Add(weightClass.WeightClassId);

            Transform scroll = _weightClassScroll.transform;
            for (int i = 0; i < scroll.childCount; i++) {
                Transform child = scroll.GetChild(i);
                // Example: with three children and two classes, children 0 and 1 get an id and a
                // label and child 2 is hidden. Classes beyond the child count get no child at all.
                if (i < _weightClassIds.Count) {
                    child.name = _weightClassIds[i].ToString();
                    UILabel label = child.GetComponentInChildren<UILabel>();
                    if (label != null)
                        label.text = Localization.Get("MET_TEXT_WEIGHT_NAME_0" + _weightClassIds[i]);
                    NGUITools.SetActive(child.gameObject, true);
                } else {
                    NGUITools.SetActive(child.gameObject, false);
                }
            }
        }
    }
}
