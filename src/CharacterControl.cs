/*
 * Handles drag-to-launch on the selected character and the shared launch energy pool. Energy
 * refills every frame. A touch drag draws a line from where it began to the current point, and
 * release pushes the character opposite the drag if the pool exceeds the cost
 * CharacterSwitchButton holds. Once the character is more than 1.3 units from the launch pad, the
 * cost is charged, the character joins LevelManager's list and the selection is cleared until
 * CharacterSwitchButton sets a new one and calls UpdateCharacter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class CharacterControl : MonoBehaviour
{
    public int team;
    private LevelManager levelManager;
    public Scrollbar energyBar;

    /// <summary>
    /// Shared launch pool; at energyIncreaseRate per second it fills from empty to 700 in 17.5
    /// seconds.
    /// </summary>
    public float maxEnergy = 700f;
    public float energyIncreaseRate = 40f;
    private float currentEnergy;

    public GameObject NoEnergyText;
    public Transform launchPad;
    public CinemachineVirtualCamera VirtualCamera;
    private CinemachineTransposer transposer;
    [SerializeField] CharacterSwitchButton CSB;

    public GameObject selectedcharacter;
    [SerializeField] Rigidbody2D rb;
    [SerializeField] LineRenderer lr;
    public float power = 5f;  // Adjust the power of the shot
    public float maxDrag = 5f;  // Maximum allowed drag distance
    [Header("SoundEffect")]
    public AudioSource AudioSource;
    public AudioSource bgmAudioSource;
    public AudioClip dragrelease1;
    public AudioClip bbboscobgm;
    // Variables to track dragging
    Vector3 dragStartPos;

    // Touch-related variables
    Touch touch;

    void Start()
    {
        // Replaces any AudioSource set in the Inspector with the one on this object.
        AudioSource = GetComponent<AudioSource>();
        currentEnergy = maxEnergy;
        energyBar.size = 1;
        NoEnergyText.SetActive(false);
        // These lookups need scene objects named exactly LevelManager, VirtualCamera and
        // SelectCharacter.
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        VirtualCamera = GameObject.Find("VirtualCamera").GetComponent<CinemachineVirtualCamera>();
        transposer = VirtualCamera.GetCinemachineComponent<CinemachineTransposer>();
        CSB = GameObject.Find("SelectCharacter").GetComponent<CharacterSwitchButton>();
        // selectedcharacter must already be set here, since its Rigidbody2D and LineRenderer are
        // read from it.
        rb = selectedcharacter.GetComponent<Rigidbody2D>();
        lr = selectedcharacter.GetComponent<LineRenderer>();
        bgmAudioSource.loop = true;
        bgmAudioSource.clip = bbboscobgm;
        bgmAudioSource.Play();
    }

    void Update()
    {
        currentEnergy += energyIncreaseRate * Time.deltaTime;
        currentEnergy = Mathf.Clamp(currentEnergy, 0f, maxEnergy);
        // The refill and bar update happen before the early return, so energy still grows while
        // nothing is selected.
        energyBar.size = currentEnergy / maxEnergy;
        if (selectedcharacter == null)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            // Only the first touch is read, and each phase calls its drag step.
            touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                DragStart();
            }

            if (touch.phase == TouchPhase.Moved)
            {
                Dragging();
            }

            if (touch.phase == TouchPhase.Ended)
            {
                DragRelease();
            }
        }

        // Leaving the pad counts as the launch: energy is charged here once, since clearing
        // selectedcharacter makes later frames return early.
        float distance = Vector3.Distance(selectedcharacter.transform.position, launchPad.position);

        if (distance > 1.3)
        {
            EnergyReduce();
            levelManager.playergameobjects.Add(selectedcharacter);
            UpdateCharacterAfterShoot();
        }
    }

    private void DragStart()
    {
        // Store the starting position of the drag
        dragStartPos = Camera.main.ScreenToWorldPoint(touch.position);
        // Set to z 0 so the line and drag vector stay in the 2D plane.
        dragStartPos.z = 0;
        lr.positionCount = 1;
        lr.SetPosition(0, dragStartPos);
    }

    private void Dragging()
    {
        Vector3 draggingPos = Camera.main.ScreenToWorldPoint(touch.position);
        draggingPos.z = 0;
        lr.positionCount = 2;
        lr.SetPosition(1, draggingPos);
    }


    private void DragRelease()
    {
        // Clear the line renderer
        lr.positionCount = 0;

        // Calculate the shot vector based on the drag distance and direction
        Vector3 dragReleasePos = Camera.main.ScreenToWorldPoint(touch.position);
        dragReleasePos.z = 0;
        // Start minus release points the force opposite the drag: dragging 3 units down with power
        // 5 gives an upward force of 15 before Character.Shoot scales it further; drags longer
        // than maxDrag count as maxDrag.
        Vector3 dragVector = dragStartPos - dragReleasePos;
        Vector3 clampedForce = Vector3.ClampMagnitude(dragVector, maxDrag) * power;

        // Apply the shot force to the character

        if (currentEnergy > CSB.energyCost)
        {
            // Clears leftover motion so the impulse alone sets the launch speed.
            rb.velocity = Vector2.zero;
            Character character = selectedcharacter.GetComponent<Character>();
            character.Shoot(rb, clampedForce);
            // SetTeam moves the character into its powered stage, and its sounds then play through
            // this object's audio source.
            character.SetTeam(team);
            character.SetBackgroundSpriteColor(team);
             character.AudioSource = AudioSource;
             AudioSource.PlayOneShot(dragrelease1);

            VirtualCamera.Follow = selectedcharacter.transform;
        }
        else
        {
            // Each failed launch runs its own timer, so with repeated failures the first timer to
            // end hides the text.
            StartCoroutine(EnableTextForSeconds(1.5f));
        }
    }

    private IEnumerator EnableTextForSeconds(float seconds)
    {

        NoEnergyText.SetActive(true);

        yield return new WaitForSeconds(seconds);


        NoEnergyText.SetActive(false);
    }

    public void EnergyReduce()
    {
        // Can leave energy below zero; the next Update clamps it back to zero before the bar is
        // drawn.
        currentEnergy -= CSB.energyCost;
        energyBar.size = currentEnergy / maxEnergy;
    }

    /// <summary>
    /// With no selection, Update skips input until a new character is set and UpdateCharacter runs.
    /// </summary>
    public void UpdateCharacterAfterShoot()
    {
        selectedcharacter = null;
        rb = null;
        lr = null;
    }

    public void VirtualCameraFollowLaunchPad()
    {
        // Clears the camera's follow target, so it stays where it is.
        VirtualCamera.Follow = null;
    }

   public void UpdateCharacter()
    {
        // Must run after selectedcharacter is assigned; rb and lr come from that object.
        rb = selectedcharacter.GetComponent<Rigidbody2D>();
        lr = selectedcharacter.GetComponent<LineRenderer>();
    }

    public void FocusOnLauchPad()
    {
        VirtualCamera.Follow = launchPad.transform;
    }
}
