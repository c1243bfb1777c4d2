// The host's part: loads MenuScene and turns typed commands into the device's touches and taps.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "usage: tap Play|Story|Exit|Back|Pad|Free, pick N, drag X1 Y1 X2 Y2, tilt Y, wait S, show";

    public static void Main()
    {
        Scenes.Boot();
        string line;
        // Ends when a script calls Application.Quit or input runs out, since ReadLine gives null
        // at the end of input.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    /// <summary>
    /// Gives null when no active object of type T exists, so every caller tests the result with
    /// "is".
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>Runs one command as the device would; returns what it prints.</summary>
    public static string Run(string line)
    {
        // Runs of spaces give no empty words, so "tap  Play" reads like "tap Play"; an empty line
        // leaves w empty and falls to the usage text.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the first becomes a number, NaN where it does not parse, so n.Length is
        // the argument count even when the argument is a name.
        float[] n = w.Skip(1).Select(a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        switch (w.FirstOrDefault())
        {
            // The argument here is a name, so n[0] is NaN and only the count is checked.
            case "tap" when n.Length == 1:
                Action tap = w[1] switch
                {
                    "Play" => Find<MenuButton>() is MenuButton m ? m.OnPlayButtonPressed : null,
                    "Story" => Find<MenuButton>() is MenuButton m ? m.OnStoryButtonPressed : null,
                    "Exit" => Find<MenuButton>() is MenuButton m ? m.OnExitPressed : null,
                    "Back" => Find<UIButton>() is UIButton b ? b.OnBackButtonPressed : null,
                    "Pad" => Find<CharacterControl>() is CharacterControl c ? c.FocusOnLauchPad : null,
                    "Free" => Find<CharacterControl>() is CharacterControl c ? c.VirtualCameraFollowLaunchPad : null,
                    _ => null,
                };
                // Null both for an unknown name and when the scene holds no object of the needed
                // type.
                if (tap == null) return $"no {w[1]} button here\n";
                Engine.Step(tap);
                return "";
            // NaN fails n[0] >= 0, so non-numbers are rejected; the cast then truncates, so "pick
            // 2.9" passes 2.
            case "pick" when n.Length == 1 && n[0] >= 0:
                if (Find<CharacterSwitchButton>() is not CharacterSwitchButton select) return "no character buttons here\n";
                Engine.Step(() => select.OnButtonClick((int)n[0]));
                return "";
            case "drag" when n.Length == 4 && !n.Any(float.IsNaN):
                Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
                return "";
            case "tilt" when n.Length == 1 && !float.IsNaN(n[0]):
                // Unlike the other commands, this one steps no frame.
                Input.gyro.attitude.y = n[0];
                return "";
            // NaN also fails the >= 0 test, so "wait x" gives the usage text.
            case "wait" when n.Length == 1 && n[0] >= 0:
                Engine.Run(n[0]);
                return "";
            case "show" when n.Length == 0:
                return Show();
            default:
                return Usage + "\n";
        }
    }

    /// <summary>One finger: Began at the first point, Moved over a few frames, Ended at the second.</summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        // Each touch steps one frame, so a drag takes seven: Began, five Moved, Ended. From (0,0)
        // to (10,0) the Moved points fall at x 2, 4, 6, 8 and 10.
        const int moves = 5;
        Touch(TouchPhase.Began, from);
        for (int i = 1; i <= moves; i++) Touch(TouchPhase.Moved, Vector2.Lerp(from, to, i / (float)moves));
        Touch(TouchPhase.Ended, to);
        // Cleared without a step, so the next frame that runs sees no finger rather than the Ended
        // touch again.
        Input.touches = new Touch[0];
    }

    static void Touch(TouchPhase phase, Vector2 position)
    {
        Input.touches = new[] { new Touch { phase = phase, position = position } };
        Engine.Step();
    }

    /// <summary>What the screen holds now, one line a thing.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        s.AppendLine($"scene {SceneManager.activeScene} time {Time.time:F2}");
        if (Camera.main is Camera cam)
            s.AppendLine($"camera at {cam.transform.position} follows {Find<CinemachineVirtualCamera>()?.Follow?.name ?? "nothing"}");
        if (Find<LevelManager>() is LevelManager level)
        {
            if (level.timerText.gameObject.activeInHierarchy) s.AppendLine($"timer \"{level.timerText.text}\"");
            if (level.WhichPlayerWin.gameObject.activeInHierarchy) s.AppendLine($"result \"{level.WhichPlayerWin.text}\"");
        }
        if (Find<CharacterControl>() is CharacterControl control)
        {
            s.AppendLine($"energy bar {control.energyBar.size:F2}, no-energy text {(control.NoEnergyText.activeSelf ? "shown" : "hidden")}");
            // This runs only while a character is selected, and that character must carry a
            // LineRenderer or this line throws.
            if (control.selectedcharacter != null)
                s.AppendLine($"drag line {control.selectedcharacter.GetComponent<LineRenderer>().positionCount} points");
        }
        // FindObjectsOfType skips inactive objects, so hidden characters, rocks and enemies are
        // not listed.
        foreach (Character c in UnityEngine.Object.FindObjectsOfType<Character>())
            s.AppendLine($"{c.GetType().Name} team {c.team} stage {c.stage} at {c.transform.position} scale {c.transform.localScale} " +
                $"sprite {c.MainSpriteRenderer.sprite?.name} fill {c.healthbarimage?.fillAmount:F2} \"{c.speedText?.text}\" hp {c.CurrentHp:F0} energy {c.CurrentEnergy:F2}");
        foreach (RockMain rock in UnityEngine.Object.FindObjectsOfType<RockMain>())
            s.AppendLine($"rock at {rock.transform.position} scale {rock.transform.localScale}{Bar(rock)}");
        foreach (EnemieBig enemy in UnityEngine.Object.FindObjectsOfType<EnemieBig>())
            s.AppendLine($"enemy at {enemy.transform.position} scale {enemy.transform.localScale}{Bar(enemy)}");
        Group(s, "clouds", "Cloud");
        Group(s, "ice bars", "IceBar");
        Group(s, "bullets", "BatBullet", "EnemyBullet");
        Group(s, "meteors", "MeteorSmall", "MeteorBig");
        foreach (ScrollBackground b in UnityEngine.Object.FindObjectsOfType<ScrollBackground>())
            s.AppendLine($"background offset {b.GetComponent<Renderer>().material.mainTextureOffset} at {b.transform.position}");
        if (Find<MenuButton>() is MenuButton menu)
            s.AppendLine($"story video {(!menu.videoplayer.activeSelf ? "hidden" : menu.videoPlayer.isPlaying ? "shown, playing" : "shown")}");
        return s.ToString();
    }

    static string Bar(Component owner) =>
        owner.GetComponentInChildren<Slider>() is Slider bar ? $" health bar {bar.value:F2}" : "";

    static void Group(StringBuilder s, string title, params string[] prefabs)
    {
        // Counts only active objects named after a prefab with "(Clone)" appended, so a renamed
        // copy is missed.
        var found = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => prefabs.Any(p => t.name == p + "(Clone)"))
            .Select(t => t.position.ToString()).ToList();
        if (found.Count > 0) s.AppendLine($"{title} {found.Count}: {string.Join(" ", found)}");
    }
}
