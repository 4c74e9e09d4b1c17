/*
 * Plain record for one purchasable entry, holding its kind, quantity, price and extra gold, filled
 * from the price XML.
 */
using UnityEngine;

public class BuyableItem  {

    public enum Type { FreezingBomb, Aim, PointsBonus, FireBall, AntiBoostsDeactivator, DoubleBall, UnlockBusket, BigBall, FireBullet, BonusBalls, Lives, UnlockDoor, StartGold, Gold }
    public Type type;
    public int count;
    public float price;
    public int bonusGold;

}
