using UnityEngine;

public class LevelChanger : MonoBehaviour
{
    [SerializeField] private string nextLevel;

    private void OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.tag != "Player")
            return;

        // OnCollision is better than on Trigger (when physics object and collider has the same position)
        GameManager.instance.ChangeLevel(nextLevel);
    }
}
