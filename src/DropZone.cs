/*
 * Marks a UI slot that accepts dragged hero icons and shows one hero through child icon 0. Pointer
 * enter and exit tell the dragged Draggable which zone its placeholder should target, and OnDrop
 * records this zone as its return parent. InitOnstage writes the hero's selection and slot index
 * into the data lists, then refreshes the icon and the bag. A separate shake effect rotates the
 * zone on each physics step while ShakeIntensity is above zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Linq;

public class DropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public bool isOnStage;
    public int OnStageIndex;
    public string id;
    private IconCharacterControl character;
    private Transform _previousParent = null;

    public List<GameObject> spinHeroesList = new List<GameObject>();

    public void InitOnstage(string _id)
    {
        // Every entry with a matching ID is updated in both lists. An ID with no match changes no
        // data but is still shown and stored in id.
        var getHeroes = HeroesDataManager.instance.heroesList.Where(item => _id == item.ID).ToList();
        getHeroes.ForEach(item =>
        {
            item.isSelect = true;
        });

        var getownHeroes = PlayerData.instance.ownHeroesList.Where(item => _id == item.ID).ToList();
        getownHeroes.ForEach(item =>
        {
            item.isSelect = true;
            // Draggable's swap path reads this slotIndex back to find where a selected hero sits.
            item.slotIndex = OnStageIndex;
        });

        character.InitHeroesOnStage(_id);

        id = _id;

        GameManagerControl.instance.InitHeroesOnBag();
    }

    public void InitOnstageSwap()
    {
        GameManagerControl.instance.InitHeroesOnBag();
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;

        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null)
        {
            d.placeholderParent = this.transform;
        }



        this.transform.rotation = Quaternion.identity;
    }
    public void OnPointerExit(PointerEventData eventData)
    {

        if (eventData.pointerDrag == null)
            return;

        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        // This only reverts the target if it still points here, so entering a neighbouring zone
        // before leaving this one is not undone.
        if (d != null && d.placeholderParent == this.transform)
        {
            d.placeholderParent = d.parentToReturnTo;
        }



        this.transform.rotation = Quaternion.identity;
    }


    public void OnDrop(PointerEventData eventData)
    {

        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null)
        {
            _previousParent = d.parentToReturnTo;
            d.parentToReturnTo = this.transform;

        }

        this.transform.rotation = Quaternion.identity;
    }

    public void CheckIcon(Transform _parentReturn)
    {
        spinHeroesList.Clear();
        // Starting at 1 keeps the icon at child 0 in place. Children are collected first because
        // reparenting inside this loop would shift the indices.
        for (int i = 1; i < gameObject.transform.childCount; i++)
        {
            spinHeroesList.Add(gameObject.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < spinHeroesList.Count; i++)
        {
            spinHeroesList[i].transform.SetParent(_parentReturn);
        }

    }

    private void Awake()
    {
        // Child 0 must hold the IconCharacterControl that InitOnstage drives.
        character = gameObject.transform.GetChild(0).GetComponent<IconCharacterControl>();

    }

    public bool Shaking;
    private float ShakeDecay;
    private float ShakeIntensity;
    private Vector3 OriginalPos;
    private Quaternion OriginalRot;

    public float SpeedRoration;

    void Start()
    {
        Shaking = false;
        // The rotation captured here is the start point of every shake lerp.
        oldTransform = transform.rotation;
    }

    public float shakeIntensity;
    public Quaternion oldTransform;

    void FixedUpdate()
    {
        if (ShakeIntensity > 0)
        {
            // Each step lerps from the start rotation, not the current one, toward a random z
            // offset of up to ±100 × shakeIntensity degrees. Inside FixedUpdate, deltaTime is the
            // fixed step, so with a step of 0.02 and SpeedRoration 5 the zone sits 10% of the way
            // to that offset.
            transform.rotation = Quaternion.Lerp(oldTransform, Quaternion.Euler(OriginalRot.eulerAngles.x, OriginalRot.eulerAngles.y, OriginalRot.eulerAngles.z + UnityEngine.Random.Range(-ShakeIntensity, ShakeIntensity) * shakeIntensity), Time.deltaTime * SpeedRoration);
        }
        else
        {
            // Once stopped, rotation is forced back to the identity every step.
            transform.rotation = Quaternion.identity;
        }
    }
    public void DoShake()
    {
        OriginalPos = transform.position;
        OriginalRot = transform.rotation;
        ShakeIntensity = 100f; //range of tremble
        ShakeDecay = 0.02f;
        Shaking = true;


    }

    public void UnDoShake()
    {
        Shaking = false;
        ShakeIntensity = 0;
        transform.rotation = Quaternion.identity;

        // Direct children are reset as well, since they may have been left tilted by the shake.
        foreach (Transform _items in gameObject.transform)
        {
            _items.rotation = Quaternion.identity;
        }
    }
}
