/*
 * Spawns the character waiting on the launch pad, hands it to CharacterControl and keeps the
 * chosen entry's energyCost for CharacterControl to check and charge. Start spawns entry 0, and
 * OnButtonClick replaces the waiting character with the entry at the given index.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSwitchButton : MonoBehaviour
{
    public float energyCost;
    [System.Serializable]
    public struct CharacterData
    {
        public GameObject characterPrefab;

        public float energyCost;
    }

    public CharacterData[] characterDataArray;

    public Transform launchPad;
    public GameObject currentCharacter;

    private CharacterControl charctl;
    private void Start()
    {
        charctl = FindObjectOfType<CharacterControl>();
        RestartSpawn();

    }

    public void RestartSpawn()
    {
         // The array needs at least one entry, since entry 0 is always spawned here.
         currentCharacter = Instantiate(characterDataArray[0].characterPrefab, launchPad.position, Quaternion.identity);
         energyCost = characterDataArray[0].energyCost;
         charctl.selectedcharacter = currentCharacter;
         charctl.UpdateCharacter();
    }

    public void OnButtonClick(int index)
    {
        float distance = Vector3.Distance(currentCharacter.transform.position, launchPad.position);
        // Only a character still within 0.8 units of the pad is destroyed; one already launched
        // stays in play.
        if (distance<0.8f)
        {
            Destroy(currentCharacter);
        }
       GameObject characterPrefab = characterDataArray[index].characterPrefab;

        energyCost = characterDataArray[index].energyCost;

        currentCharacter = Instantiate(characterPrefab, launchPad.position, Quaternion.identity);
        Rigidbody2D currentCharacterrigidbody = currentCharacter.GetComponent<Rigidbody2D>();
        currentCharacter.transform.position = launchPad.transform.position;
        currentCharacterrigidbody.velocity = Vector2.zero;
        currentCharacterrigidbody.angularVelocity = 0f;
        charctl.selectedcharacter = currentCharacter;
        charctl.UpdateCharacter();
        isshoot = false;
    }
    [SerializeField]
    private bool isshoot = false;
    public void isshoottrue()
    {
        isshoot = true;
    }

}
