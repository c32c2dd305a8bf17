/*
 * Lets a hero icon be dragged between drop zones and applies the result to the team. OnBeginDrag
 * leaves a same-sized placeholder in the icon's slot and lifts the icon out of the layout.
 * DropZone pointer events then set placeholderParent, and OnDrag moves the placeholder into
 * Table-tagged zones. OnEndDrag returns the icon to its own zone and, based on the zone that holds
 * the placeholder, trades stage heroes, places a bag hero, or swaps slots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public string _id;
	public Transform parentToReturnTo = null;
	public Transform placeholderParent = null;
	public Transform parentToOldIconReturn = null;
	public int getIndex;
	public GameObject placeholder = null;
	public List<OwnHeroes> _checkMyID1 = new List<OwnHeroes>();
	public List<OwnHeroes> _checkMyID2 = new List<OwnHeroes>();

	public Transform topPanent;

	private bool isOnStage;

	private IconCharacterControl iconControl;

	public void Awake () {
		iconControl = gameObject.GetComponent<IconCharacterControl>();
		// The icon's parent at load time must carry a DropZone. The flag is read only once, so
		// reparenting the icon later does not change it.
		isOnStage = gameObject.transform.parent.GetComponent<DropZone>().isOnStage;
	}

    /// <summary>
    /// Returns 0 when there is no parent or the parent is a DropZone; otherwise returns whatever
    /// getIndex last held.
    /// </summary>
    public int GetIndexDropZone()
    {
        if (transform.parent == null)
        {
            return 0;

        }
        else if (transform.parent.GetComponent<DropZone>() != null)
        {
            getIndex = 0;
        }
        return getIndex;

    }

	public void OnBeginDrag(PointerEventData eventData)
	{
		// Locked heroes off the stage cannot be dragged. The same check opens OnDrag and
		// OnEndDrag, so none of the three handlers acts on such an icon.
		if(!isOnStage && !iconControl.isUnlockHeroes) return;
		placeholder = new GameObject();
		placeholder.transform.SetParent(this.transform.parent);
		LayoutElement le = placeholder.AddComponent<LayoutElement>();
		le.preferredWidth = this.GetComponent<LayoutElement>().preferredWidth;
		le.preferredHeight = this.GetComponent<LayoutElement>().preferredHeight;
		le.flexibleWidth = 0;
		le.flexibleHeight = 0;

		// The placeholder keeps the icon's place in the layout while the icon itself is away.
		placeholder.transform.SetSiblingIndex(this.transform.GetSiblingIndex());
		parentToReturnTo = this.transform.parent;
		placeholderParent = parentToReturnTo;
		parentToOldIconReturn = transform.parent;
		// Moving the icon to the grandparent takes it out of its zone's layout, and as the last
		// sibling it draws above the other zones.
		this.transform.SetParent(this.transform.parent.parent);
		this.transform.SetAsLastSibling();
		// Raycasts must pass through the dragged icon so the zones under the pointer get enter,
		// exit and drop events.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		this.transform.rotation = Quaternion.identity;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(!isOnStage && !iconControl.isUnlockHeroes) return;
		this.transform.position = eventData.position;

		if (placeholder != null && placeholder.transform.parent != placeholderParent && this.placeholderParent.transform.tag == "Table")
		{
			placeholder.transform.SetParent(placeholderParent);
			this.placeholder.transform.SetAsLastSibling();
		}

	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if(!isOnStage && !iconControl.isUnlockHeroes) return;
		// The icon always goes back to the zone it came from, as child 0, which DropZone.Awake
		// treats as that zone's icon. The hero each zone shows is then changed through InitOnstage
		// rather than by moving icons.
		this.transform.SetParent(parentToOldIconReturn);
		this.transform.SetAsFirstSibling();
		GetComponent<CanvasGroup>().blocksRaycasts = true;

		if (placeholderParent.transform.tag == "Table")
		{
			if (isOnStage)
			{
				string draggedId = _id;

				// Stage to stage: this slot takes the target slot's hero, then the target takes
				// this hero, so the two trade places (each with its own slot index).
				parentToOldIconReturn.GetComponent<DropZone>().InitOnstage(placeholder.transform.parent.GetComponent<DropZone>().id);

				placeholder.transform.parent.GetComponent<DropZone>().InitOnstage(draggedId);

			}
			else if (!gameObject.GetComponent<IconCharacterControl>().isSelected)
			{
				// A bag hero that is not yet selected simply fills the target slot.
				placeholder.transform.parent.GetComponent<DropZone>().InitOnstage(_id);
			}
			else
			{
				print("_id" + _id);
				// Indices stay 0 when no owned hero matches, and with several matches the last one
				// wins. Slot indices are 1-based here, so slots 3 and 1 become a swap of 2 and 0.
				int oldIndex = 0;
				int newIndex = 0;
				var dropId = placeholder.transform.parent.GetComponent<DropZone>().id;
				_checkMyID1 = PlayerData.instance.ownHeroesList.Where(item => item.ID == dropId).ToList();
				_checkMyID1.ForEach(item =>
				{
					newIndex = item.slotIndex;
				});
				_checkMyID2 = PlayerData.instance.ownHeroesList.Where(item => item.ID == _id).ToList();
				_checkMyID2.ForEach(item =>
				{
					oldIndex = item.slotIndex;
				});

				if (oldIndex != newIndex)
				{
					GameManagerControl.instance.SwapHeroOnStage(oldIndex - 1, newIndex - 1);
				}
			}
		}


		HeroesTinySlotData.instance.CheckIndexInTeam();
		Destroy(placeholder);
	}
}
