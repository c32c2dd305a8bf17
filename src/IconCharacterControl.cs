using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// A hero icon, child 0 of a DropZone, beside its Draggable and Image.
/// </summary>
public class IconCharacterControl : MonoBehaviour {

    public string idIcon;
    public bool isUnlockHeroes;
    public bool isSelected;

    public void InitHeroesOnStage(string _id)
    {
        idIcon = _id;
        isUnlockHeroes = true;
        isSelected = true;
        GetComponent<Draggable>()._id = _id;
        // The slot holding this icon records the hero too; swaps read it back from DropZone.id.
        transform.parent.GetComponent<DropZone>().id = _id;
        ShowSprite();
    }

    /// <summary>
    /// A null ID leaves the slot empty and locked.
    /// </summary>
    public void InitHeroesOnBag(string _id)
    {
        idIcon = _id;
        isUnlockHeroes = false;
        isSelected = false;
        GetComponent<Draggable>()._id = _id;
        HeroesDataManager.instance.heroesList.Where(item => item.ID == _id).ToList().ForEach(item =>
        {
            isUnlockHeroes = item.isUnlock;
            isSelected = item.isSelect;
        });
        ShowSprite();
    }

    void ShowSprite()
    {
        Sprite _sprite = null;
        HeroesDataManager.instance.heroesList.Where(item => item.ID == idIcon).ToList().ForEach(item => _sprite = item.iconSprite);
        GetComponent<Image>().sprite = _sprite;
        // A locked hero is shown darkened.
        GetComponent<Image>().color = isUnlockHeroes ? new Color32(255, 255, 255, 255) : new Color32(60, 60, 60, 255);
    }
}
