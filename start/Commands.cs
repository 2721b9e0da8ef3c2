// The host's input: typed commands, one a line, run frames and press buttons; `show` writes what the screen shows.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    public void Run(TextReader input)
    {
        string line;
        // Reads until end of input or until a command returns false after the game quits; the loop
        // body is empty because Execute runs inside the condition.
        while ((line = input.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>
    /// Runs one command; false once the game has quit.
    /// </summary>
    public bool Execute(string line)
    {
        // A null separator array splits on any whitespace and RemoveEmptyEntries drops the gaps,
        // so a blank line gives no words and only reports whether the game still runs.
        string[] words = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return !Host.QuitRequested;
        }
        string command = words[0].ToLowerInvariant();
        float a, b;
        // Steering line used when drive gets no third word; it equals the player car's starting x
        // in Scenes.Playground.
        float target = 5.5f;
        KeyCode key;
        if (command == "wait" && words.Length == 2 && Number(words[1], out a))
        {
            Steps(Frames(a), () => { });
        }
        else if (command == "hold" && words.Length == 1)
        {
            Host.MouseHeld = true;
        }
        else if (command == "release" && words.Length == 1)
        {
            Host.MouseHeld = false;
        }
        else if ((command == "hold" || command == "release") && words.Length == 2 && System.Enum.TryParse(words[1], true, out key))
        {
            Host.HoldKey(key, command == "hold");
        }
        else if (command == "key" && words.Length == 2 && System.Enum.TryParse(words[1], true, out key))
        {
            Host.PressKey(key);
            Host.Step();
        }
        else if (command == "click" && words.Length == 2)
        {
            Click(words[1]);
        }
        else if (command == "show" && words.Length == 1)
        {
            Show();
        }
        else if (command == "drag" && words.Length == 3 && Number(words[1], out a) && Number(words[2], out b))
        {
            // drag 100 0 holds the button for one frame at the start, then moves 10 along x before
            // each of ten frames, ending 100 to the right; the release is set without a frame of
            // its own.
            Host.MouseHeld = true;
            Host.Step();
            var step = new Vector3(a / 10f, b / 10f, 0f);
            Steps(10, () => Host.MousePosition = Host.MousePosition + step);
            Host.MouseHeld = false;
        }
        else if (command == "drive" && (words.Length == 2 || words.Length == 3) && Number(words[1], out a)
            && (words.Length == 2 || Number(words[2], out target)))
        {
            // Steer sets the button before each frame; letting go afterwards keeps it from staying
            // held into later commands.
            Steps(Frames(a), () => Steer(target));
            Host.MouseHeld = false;
        }
        else
        {
            output.WriteLine("unknown command");
        }
        return !Host.QuitRequested;
    }

    static bool Number(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    static int Frames(float seconds)
    {
        // Rounds to the nearest frame count: for a FrameTime of 0.02, wait 1 gives 50 frames, and
        // a negative time gives a negative count that runs no frames.
        return (int)System.Math.Round(seconds / Host.FrameTime);
    }

    // Runs frames, each after its input, until done or the game quits.
    static void Steps(int frames, System.Action beforeFrame)
    {
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            beforeFrame();
            Host.Step();
        }
    }

    // A player who steers: holds while the car is headed right of the target, else lets go.
    static void Steer(float target)
    {
        if (PlayerMove.Instance == null)
        {
            // There is nothing to steer before the player car exists, such as outside Playground.
            return;
        }
        Transform car = PlayerMove.Instance.transform;
        // Looks 0.3 seconds ahead using the sideways velocity: at x 6 moving at -2 the guess is
        // 5.4, which is not right of 5.5, so the button is let go.
        bool hold = car.position.x + 0.3f * car.GetComponent<Rigidbody>().velocity.x > target;
        if (Host.MouseHeld != hold)
        {
            Host.MouseHeld = hold;
        }
    }

    void Click(string name)
    {
        // Takes the first active, interactable Button on an object with exactly that name, so a
        // hidden or disabled object of that name is passed over in favour of a usable one.
        Button button = Host.Objects
            .Where(go => go.name == name && go.activeInHierarchy)
            .Select(go => go.GetComponent<Button>())
            .FirstOrDefault(btn => btn != null && btn.interactable);
        if (button == null)
        {
            output.WriteLine("no button " + name);
            return;
        }
        button.onClick.Invoke();
        Host.Step();
    }

    void Show()
    {
        // Lists active objects in Host.Objects order; an object with both a Text and a Button
        // prints two lines, and disabled buttons are marked.
        foreach (GameObject go in Host.Objects.Where(go => go.activeInHierarchy).ToList())
        {
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                output.WriteLine(go.name + ": " + text.text);
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                output.WriteLine("[" + go.name + "]" + (button.interactable ? "" : " (disabled)"));
            }
        }
    }
}
