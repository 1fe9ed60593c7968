/*
 * Destroys any object tagged Enemy that enters this trigger.
 */
using UnityEngine;

public class DestroyUnderMap : MonoBehaviour
{

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            Destroy(other.gameObject);
        }
    }

}
