/*
 * Builds the shop's scrolling list once, on Awake. It first adds up the heights of all headers and
 * upgrades, plus a gap between rows and a bottom margin after the last row, into maskSize. It then
 * stretches its own RectTransform downward by that total. Finally it spawns one prefab per option
 * as a child, with anchors given as fractions of the stretched height. Each spawned row gets its
 * option through ShopObjectController.baseObject. RECORD and CONSUMABLE options add no height and
 * spawn nothing, but they still add a gap or the bottom margin.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopController : MonoBehaviour
{
    
    private GameObject currentObject;
    [SerializeField] public GameObject headerPrefab;
    [SerializeField] public GameObject upgradePrefab;
    [SerializeField] public float headerSize;
    [SerializeField] public float upgradeSize;
    [SerializeField] public float offset;
    [SerializeField] public float bottomOffset;
    [SerializeField] public RectTransform mask;
    private float maskSize;
    [SerializeField] public List<ShopOption> options = new List<ShopOption>();
    /// <summary>
    /// Anchor y of the next row's top edge, starting at the top of the container (1) and moving
    /// down as rows are placed.
    /// </summary>
    private float currentY = 1;
    private void Awake()
    {
        mask = GetComponent<RectTransform>();
        for (int i = 0; i < options.Count; i++)
        {

            switch (options[i].optionType)
            {
                case ShopOption.types.HEADER:
                    maskSize += headerSize;
                    break;
                case ShopOption.types.UPGRADE:
                    maskSize += upgradeSize;
                    break;
            }
            // Every row but the last is followed by the gap; the last is followed by bottomOffset
            // instead, so the total ends with the bottom margin.
            if (i < options.Count - 1)
            {
                maskSize += offset;
            }
            else
            {
                maskSize += bottomOffset;
            }
        }

        // maskSize is measured in the parent's anchor units, so the container's bottom lands at 1
        // - maskSize. Example: HEADER and UPGRADE with headerSize 0.2, offset 0.05, upgradeSize
        // 0.3 and bottomOffset 0.1 give maskSize 0.65 and anchorMin y 0.35.
        mask.anchorMin = new Vector2(0,1 - maskSize);

        for (int i = 0; i < options.Count; i++)
        {
            switch (options[i].optionType)
            {
                case ShopOption.types.HEADER:
                    currentObject = Instantiate(headerPrefab, mask);
                    currentObject.GetComponent<RectTransform>().anchorMax = new Vector2(1, currentY);
                    // Dividing by maskSize turns parent units into fractions of this container. In
                    // the example the header spans 1 down to about 0.692, the gap brings currentY
                    // to about 0.615, and the upgrade ends near 0.154, which is exactly 0.1/0.65
                    // left as the bottom margin.
                    currentY -= (headerSize/maskSize);

                    currentObject.GetComponent<RectTransform>().anchorMin = new Vector2(0, currentY);
                    currentObject.GetComponent<ShopObjectController>().baseObject = options[i];
                    break;
                
                case ShopOption.types.UPGRADE:
                    currentObject = Instantiate(upgradePrefab, mask);
                    // Headers span the full width (x from 0 to 1), but upgrade rows copy their x
                    // anchors from the container's own anchors.
                    currentObject.GetComponent<RectTransform>().anchorMax = new Vector2(mask.anchorMax.x, currentY);
                    currentY -= (upgradeSize/maskSize);

                    currentObject.GetComponent<RectTransform>().anchorMin = new Vector2(mask.anchorMin.x, currentY);
                    currentObject.GetComponent<ShopObjectController>().baseObject = options[i];
                    break;
            }

            if (i < options.Count - 1)
            {
                currentY -= (offset/maskSize);
            }
        }
    }
}
