/*
 * Drink that lowers its FluidCtrl when a role eats it and moves to the prince's or princess's
 * offset pose. When the role raises eatEvent, or when Gen runs, it creates a new drink prefab at
 * its starting pose and destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class DrinkFood:Food
{
    public FluidCtrl water;

    public GameObject princeOffset;
    public GameObject princessOffset;
    GameObject originParent;

    protected override void Start()
    {
        base.Start();
        // Stored so replacements are created under the parent the drink started with.
        originParent = transform.parent.gameObject;
    }
    public override void Eat(RoleBase b)
    {  
        base.Eat(b);

        water.Drink(time, () => { });
        if(b is Prince)
        {
            gameObject.transform.localPosition = princeOffset.transform.localPosition;
            gameObject.transform.localRotation = princeOffset.transform.localRotation;
        }
        else if(b is Princess)
        {
            gameObject.transform.localPosition = princessOffset.transform.localPosition;
            gameObject.transform.localRotation = princessOffset.transform.localRotation;
        }

        // NewFood runs when the role raises eatEvent; the replacement keeps this object's name and
        // layer.
        b.eatEvent = NewFood;
    }

    void NewFood()
    {
        GameObject instanceFood = WJUtils.InstantiatePrefab("Entities/Items/Prefab/drink", originParent, true);
        instanceFood.name = gameObject.name;
        instanceFood.transform.position = originPos;
        instanceFood.transform.rotation = originRot;
        instanceFood.layer = gameObject.layer;
        Destroy(gameObject);
    }

    protected override void Gen(bool drop)
    {
        // Same replacement as NewFood, except the name isn't copied and drop is ignored.
        GameObject instanceFood = WJUtils.InstantiatePrefab("Entities/Items/Prefab/drink", originParent, true);
        instanceFood.transform.position = originPos;
        instanceFood.transform.rotation = originRot;
        instanceFood.layer = gameObject.layer;
        Destroy(gameObject);
    }
}
