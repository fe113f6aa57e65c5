/*
 * A ball that bounces around the field for ten seconds. Use enables its collider, registers it as
 * the manager's CurrentWoolBall, sets the zombie controller's UseBall flag and gives it a random
 * push. Ended clears the flag and the registration once the time runs out. While the ball is
 * touching something, collisions keep it moving by pushing it away from walls and zombies.
 */
using HamsterZombies;
using HamsterZombies.Weapons.Manuals;
using MoreMountains.NiceVibrations;
using UnityEngine;

public class WoolBall : ManualWeapon
{
    private float _Time;
    private Rigidbody2D _RBody;

    private void Update()
    {
        if (_Time >= 10)
        {
            // Pushing the clock far negative keeps Ended from running again on later frames.
            _Time = -9999;
            Ended();
        }
        _Time += Time.deltaTime;
    }

    public override void Use()
    {
        base.Use();
        _Time = 0;
        GetComponent<Collider2D>().enabled = true;
        _RBody = GetComponent<Rigidbody2D>();
        Player.Instance.ManualWeaponManager.CurrentWoolBall = this;
        Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, true);
        zombieController.UseBall = true;
        MoveAround();
    }

    private void Ended()
    {
        zombieController.UseBall = false;
        Player.Instance.ManualWeaponManager.CurrentWoolBall = null;
        Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, false);
    }

    private void MoveAround()
    {
        // Each axis gets up to 30 units of force in either direction, as a value from -2 to 2
        // times 15.
        float right = Random.Range(-2.0f, 2.0f);
        float up = Random.Range(-2.0f, 2.0f);
        _RBody.AddForce(new Vector2(right * 15.0f, up * 15.0f));
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // While the ball touches a side wall, a force of 15 to 45 per axis pushes x away from the
        // wall.
        if (collision.gameObject.tag.Equals("SideWall"))
        {
            float right = Random.Range(1.0f, 3.0f) * 15.0f;
            float up = Random.Range(1.0f, 3.0f) * 15.0f;
            // A random sign, so the bounce along the wall goes either way.
            int signY = (int)Mathf.Sign(Random.Range(-1.0f, 1.0f));
            // Mathf.Sign returns 1 for zero, so a ball level with the wall's x is pushed toward
            // positive x.
            int signX = (int)Mathf.Sign(transform.position.x - collision.transform.position.x);
            _RBody.AddForce(new Vector2(right * signX, up * signY));
        }

        if (collision.gameObject.tag.Equals("HorizontalWall"))
        {
            float right = Random.Range(1.0f, 3.0f) * 15.0f;
            float up = Random.Range(1.0f, 3.0f) * 15.0f;
            int signY = (int)Mathf.Sign(transform.position.y - collision.transform.position.y);
            int signX = (int)Mathf.Sign(Random.Range(-1.0f, 1.0f));

            _RBody.AddForce(new Vector2(right * signX, up * signY));
        }

        if (collision.gameObject.tag.Equals("zombie"))
        {
            float right = Random.Range(1.0f, 3.0f) * 15.0f;
            float up = Random.Range(1.0f, 3.0f) * 15.0f;
            int signY = (int)Mathf.Sign(transform.position.y - collision.transform.position.y);
            int signX = (int)Mathf.Sign(transform.position.x - collision.transform.position.x);

            _RBody.AddForce(new Vector2(right * signX, up * signY));
        }
    }
}
