/*
 * Shooting star that moves linearly over 30 seconds toward a point 300 units right and up to 100
 * units up or down, rotated to face its path. When iTween completes, Kill places it 60 units left
 * of the player, 40 units deeper, and starts a new trip instead of hiding it.
 */
using UnityEngine;

public class EstrellaFugaz : DynamicReusable {

    void Start()
    {
        Use();
    }

    public override void Use()
    {
        base.Use();
        Vector3 target = transform.position + new Vector3(300, Random.Range(-100.0f, 100.0f), 0);
        transform.rotation = Quaternion.FromToRotation(Vector3.up, target - transform.position);
        iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", 30, "easetype", iTween.EaseType.linear, "OnComplete", "Kill"));
    }

    protected override void Kill()
    {
        Recalculate();
    }

    public void Recalculate()
    {
        // With no player, the star stays where it stopped and no new trip begins.
        if (Utils.Player == null)
        {
            return;
        }
        transform.position = Utils.Player.transform.position + new Vector3(-60, Random.Range(-25.0f, 25.0f), 40);
        Vector3 target = transform.position + new Vector3(300, Random.Range(-100.0f, 100.0f), 0);
        transform.rotation = Quaternion.FromToRotation(Vector3.up, target - transform.position);
        iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", 30, "easetype", iTween.EaseType.linear, "OnComplete", "Kill"));
    }
}
