/*
 * Pushes the Player-tagged body with direction × boostForce while anything stays in this trigger.
 * When canDisable is false it pushes on every physics step; when it is true it pushes once for the
 * life of the component, since powerUpAdded is never cleared.
 */
using UnityEngine;

public class PushPowerUp : MonoBehaviour
{

    [Header("Boost properties")]
    public float boostForce;
    public Vector2 direction;
    private GameObject Player;
    public bool canDisable ;
    private bool powerUpAdded;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        powerUpAdded = false;
    }

    void Update()
    {
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!canDisable)
        {
            Player.GetComponent<Rigidbody2D>().AddForce(direction * boostForce);
        }
        else
        {
            if (!powerUpAdded)
            {
                Player.GetComponent<Rigidbody2D>().AddForce(direction * boostForce);
                powerUpAdded = true;
                
            }
        }
        
    }
}
