using UnityEngine;

/// <summary>
/// The ragdoll a killed enemy leaves on the train. It is thrown as a whole, or one joint breaks
/// and that part flies off on its own; either way it is gone after LifeTime seconds.
/// </summary>
public class RagDollPart : MonoBehaviour
{
    public Rigidbody2D Body;
    // The part a broken joint lets go, the head for instance.
    public Rigidbody2D Part;
    public float LifeTime = 3f;

    public void BreakJoint(Vector3 angle)
    {
        Vector2 dir = Direction(angle);
        // The part leaves the body and takes the blow; the body drops where it is.
        Part.transform.SetParent(transform.parent);
        Part.AddForce(new Vector2(dir.x * 400f, dir.y * 400f + 300f));
        Destroy(Part.gameObject, LifeTime);
        Destroy(gameObject, LifeTime);
    }
    /// <summary>
    /// force1 pushes along angle, force2 lifts.
    /// </summary>
    public void Addforce(Vector3 angle, float force1, float force2)
    {
        if (Body == null)
        {
            Body = GetComponent<Rigidbody2D>();
        }
        Vector2 dir = Direction(angle);
        Body.AddForce(new Vector2(dir.x * force1, dir.y * force1 + force2));
        Destroy(gameObject, LifeTime);
    }
    Vector2 Direction(Vector3 angle)
    {
        if (angle.x != 0 || angle.y != 0)
        {
            return new Vector2(angle.x, angle.y);
        }
        // No angle given: straight away from the player.
        if (transform.position.x >= GameControl.gamecontrol.CurrentPlayer.transform.position.x)
        {
            return new Vector2(1f, 0f);
        }
        return new Vector2(-1f, 0f);
    }
}
