/*
 * Drives the game from text commands and prints what the screen shows. Main reads --data and
 * --seed, builds the scene objects, runs one frame, then hands each input line to Run. Each input
 * command becomes the SendMessage calls a touch would cause (OnPress, OnDrag, OnClick), after
 * Touch sets the mouse position, and most commands end by running a frame so the game reacts
 * before the next line. BuildScene sets s_uiRoot and s_uiCamera, which Find, the screen-point
 * conversions and PrintScreen all need, so it must run before any command. s_lastTouch links
 * successive touches so each drag can send a delta.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Client.Logic;
using Client.Scene;
using Client.UI;
using Common;
using UILib;
using UnityAssetEx.Export;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The host's part: builds the objects the game's scene would hold, runs frames and reads one
/// command a line from standard input. Standard output holds only what `screen` and errors print.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set once by BuildScene. Find resolves paths under it, and PrintScreen treats its active
    /// children as dialogs.
    /// </summary>
    static Transform s_uiRoot;
    /// <summary>
    /// Projects world positions of UI objects and board cells to screen points for taps and drags.
    /// </summary>
    static Camera s_uiCamera;
    /// <summary>
    /// The last point passed to Touch, which Drag subtracts to get its delta. It starts at zero, so
    /// a drag with no touch before it measures from the origin.
    /// </summary>
    static Vector3 s_lastTouch;

    public static int Main(string[] args)
    {
        string dataDir = "data";
        // Arguments are read in pairs, and a flag this loop does not know has its value skipped. A
        // lone last argument is ignored. For example, "--seed 7 --data out" seeds with 7 and uses
        // the folder "out".
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                dataDir = args[i + 1];
            }
            else if (args[i] == "--seed")
            {
                // Seeds Unity's generator before the scene is built, so any draws made while
                // building and spawning come after the seed.
                UnityEngine.Random.InitState(int.Parse(args[i + 1], CultureInfo.InvariantCulture));
            }
        }
        // Makes sure the data folder exists before its absolute path is handed to the engine.
        Directory.CreateDirectory(dataDir);
        Engine.DataPath = Path.GetFullPath(dataDir);

        BuildScene();
        // This frame lets the newly added components run before the first command is read.
        Engine.RunFrame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // After trimming, blank lines and lines starting with "#" are skipped.
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                // Empty entries are dropped, so words may be separated by several spaces. Only the
                // space character separates words.
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Any exception is printed on standard output and reading goes on with the next
                // line. That includes a bad number, a missing argument or an unknown object path.
                Console.WriteLine("error: " + line + ": " + e.Message);
            }
            // Checked after every command, so a quit requested by the game ends the run right
            // after the command that caused it.
            if (Engine.QuitRequested)
            {
                Engine.Quit();
                return 0;
            }
        }
        // End of input returns 0 without calling Engine.Quit.
        return 0;
    }

    /// <summary>
    /// The scene: a root with the entry object and its sibling pools, a main camera, and a UI
    /// root with its camera. The board and the UI share one scale so a dragged piece covers the
    /// cells it is drawn over.
    /// </summary>
    static void BuildScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        SetupCamera(camera.AddComponent<Camera>());

        GameObject uiRoot = new GameObject("UIRoot");
        // The MapHexagon pool copies this scale below, so changing it rescales the board and the
        // UI together.
        uiRoot.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        uiRoot.AddComponent<XUITool>();
        GameObject uiCamera = new GameObject("Camera");
        // As a child of the UI root the camera sits inside the scaled root, and PrintScreen skips
        // it by its Camera component.
        uiCamera.transform.SetParent(uiRoot.transform, false);
        s_uiCamera = uiCamera.AddComponent<Camera>();
        SetupCamera(s_uiCamera);
        s_uiRoot = uiRoot.transform;

        GameObject root = new GameObject("Game");
        // The root stays inactive while its children and components are added. UnityGameEntry
        // therefore wakes only on activation, with m_objUIRoot and the pools already in place.
        root.SetActive(false);
        GameObject pools = new GameObject("Pools");
        pools.transform.SetParent(root.transform, false);
        // Empty holder objects, one per name, under Pools.
        foreach (string name in new string[] { "MapHexagon", "MergeTipsSet", "HexagonGizmo", "Effect" })
        {
            GameObject pool = new GameObject(name);
            pool.transform.SetParent(pools.transform, false);
        }
        pools.transform.Find("MapHexagon").localScale = uiRoot.transform.localScale;
        GameObject entry = new GameObject("GameEntry");
        entry.transform.SetParent(root.transform, false);
        entry.AddComponent<LocalResourceManager>();
        // Assigned while the root is still inactive, before the entry component can run.
        entry.AddComponent<UnityGameEntry>().m_objUIRoot = uiRoot.transform;
        root.SetActive(true);
    }

    /// <summary>
    /// Makes one world unit one pixel on screen. A 960-pixel-high screen gives size 480, a view 960
    /// units tall. The camera at z -10 looks toward objects at z 0.
    /// </summary>
    static void SetupCamera(Camera camera)
    {
        camera.orthographic = true;
        camera.orthographicSize = Screen.height / 2f;
        camera.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// Dispatches one command: its first word picks the action and the rest are arguments. Missing
    /// or malformed arguments throw, and Main reports the exception.
    /// </summary>
    static void Run(string[] cmd)
    {
        switch (cmd[0])
        {
            case "wait":
                // Seconds are turned into frames at 30 per second, rounded up. "wait 0.5" runs 15
                // frames, and "wait 0.01" runs 1.
                Engine.RunFrames((int)Math.Ceiling(float.Parse(cmd[1], CultureInfo.InvariantCulture) * 30));
                break;
            case "frames":
                Engine.RunFrames(int.Parse(cmd[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(Find(cmd[1]), null);
                break;
            case "press":
                // Moves the touch to the given screen point before pressing, so a later drag
                // measures its delta from there.
                Touch(ScreenPoint(cmd, 2));
                Find(cmd[1]).SendMessage("OnPress", true);
                Engine.RunFrame();
                break;
            case "drag":
                Drag(Find(cmd[1]), ScreenPoint(cmd, 2));
                Engine.RunFrame();
                break;
            case "release":
                // Releases without moving the touch point.
                Find(cmd[1]).SendMessage("OnPress", false);
                Engine.RunFrame();
                break;
            case "place":
                Place(int.Parse(cmd[1], CultureInfo.InvariantCulture), int.Parse(cmd[2], CultureInfo.InvariantCulture));
                break;
            case "tapcell":
                // Taps the object at the screen point of board cell (x, y) instead of at its own
                // position.
                Click(Find(cmd[1]), CellScreenPoint(int.Parse(cmd[2], CultureInfo.InvariantCulture), int.Parse(cmd[3], CultureInfo.InvariantCulture)));
                break;
            case "key":
                if (cmd[1] != "escape")
                {
                    throw new ArgumentException("unknown key");
                }
                Engine.KeyDown(KeyCode.Escape);
                Engine.RunFrame();
                break;
            case "focus":
                Engine.SendFocus(bool.Parse(cmd[1]));
                Engine.RunFrame();
                break;
            case "quit":
                Engine.Quit();
                // Exits the process at once, so the QuitRequested check in Main is never reached
                // for this command.
                Environment.Exit(0);
                break;
            case "screen":
                PrintScreen();
                break;
            default:
                // Unknown commands print an error without throwing.
                Console.WriteLine("error: unknown command " + cmd[0]);
                break;
        }
    }

    /// <summary>
    /// Looks up a slash-separated path under the UI root, for example "DlgName/Child". A miss
    /// throws ArgumentException, which Main prints.
    /// </summary>
    static GameObject Find(string path)
    {
        Transform t = s_uiRoot.Find(path);
        if (null == t)
        {
            throw new ArgumentException("no object at " + path);
        }
        return t.gameObject;
    }

    static Vector3 ScreenPoint(string[] cmd, int index)
    {
        // Reads x at index and y at index + 1, with z set to 0.
        return new Vector3(float.Parse(cmd[index], CultureInfo.InvariantCulture), float.Parse(cmd[index + 1], CultureInfo.InvariantCulture), 0);
    }

    static void Touch(Vector3 screenPoint)
    {
        s_lastTouch = screenPoint;
        // Also sets the engine's mouse position, so game code reading the pointer sees the same
        // point.
        Engine.SetMousePosition(screenPoint);
    }

    static void Drag(GameObject go, Vector3 screenPoint)
    {
        // The Vector3 difference converts to a Vector2, dropping z. For example, last (100, 200)
        // to new (130, 180) sends (30, -20).
        Vector2 delta = screenPoint - s_lastTouch;
        // Recorded after the delta is taken, so the next drag measures from this point.
        Touch(screenPoint);
        go.SendMessage("OnDrag", delta);
    }

    /// <summary>
    /// A tap in NGUI's order: press, release, click.
    /// </summary>
    static void Click(GameObject go, Vector3? screenPoint)
    {
        // Without a given point, the tap lands on the object's own position projected through the
        // UI camera.
        Touch(screenPoint ?? s_uiCamera.WorldToScreenPoint(go.transform.position));
        // DontRequireReceiver lets a tap reach an object that lacks some of these handlers without
        // complaint.
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.RunFrame();
    }

    static Vector3 CellScreenPoint(int x, int y)
    {
        // Cube coordinates need x + y + u = 0, so u is -x - y. For example, cell (1, -2) becomes
        // (1, -2, 1).
        Vector3 world = Hexagon.GetHex3DPos(new CVector3(x, y, -x - y), Space.World);
        return s_uiCamera.WorldToScreenPoint(world);
    }

    /// <summary>
    /// Drags the piece in hand until its first tile lies over cell (x, y), then releases it.
    /// The piece is drawn a tenth of the screen above the finger, as DlgController does.
    /// </summary>
    static void Place(int x, int y)
    {
        // There must be a piece in hand, or Place throws before touching anything.
        if (HexagonSet.singleton.ListHexagon.Count == 0)
        {
            throw new InvalidOperationException("no piece in hand");
        }
        GameObject mask = DlgController.singleton.uiBehaviour.m_Group_Mask.CachedGameObject;
        Transform pieceBase = DlgController.singleton.uiBehaviour.m_Base.CachedTransform;
        // The drag starts where the piece's base shows on screen.
        Vector3 start = s_uiCamera.WorldToScreenPoint(pieceBase.position);
        Touch(start);
        mask.SendMessage("OnPress", true);
        Engine.RunFrame();
        // The tile offset below is read only after this one-pixel drag and a frame.
        Drag(mask, start + new Vector3(0, 1, 0));
        Engine.RunFrame();
        // The world-space gap from the base to the first tile. Subtracting it moves the target so
        // that the first tile, not the base, lands on the cell.
        Vector3 offset = HexagonSet.singleton.ListHexagon[0].TransformCached.position - pieceBase.position;
        Vector3 target = s_uiCamera.WorldToScreenPoint(Hexagon.GetHex3DPos(new CVector3(x, y, -x - y), Space.World) - offset);
        // Lowers the finger by a tenth of the screen height. On a 960-pixel screen that is 96
        // pixels.
        target.y -= 0.1f * UnityEngine.Screen.height;
        Drag(mask, target);
        Engine.RunFrame();
        // Releasing on the mask, followed by a frame, lets the game drop the piece.
        mask.SendMessage("OnPress", false);
        Engine.RunFrame();
    }

    /// <summary>
    /// What a player would see: each visible dialog with its active labels and sprites, the
    /// praise word, the board's tiles and the piece in hand.
    /// </summary>
    static void PrintScreen()
    {
        StringBuilder sb = new StringBuilder();
        // Only direct children of the UI root are dialogs. Inactive ones and the UI camera are
        // skipped.
        foreach (Transform dialog in s_uiRoot)
        {
            if (!dialog.gameObject.activeSelf || null != dialog.GetComponent<Camera>())
            {
                continue;
            }
            sb.AppendLine("[" + dialog.name + "]");
            PrintWidgets(dialog, "", sb);
        }
        // Each active praise object is reported by its name.
        foreach (Transform tip in UnityGameEntry.Instance.MergeTipsRoot)
        {
            if (tip.gameObject.activeSelf)
            {
                sb.AppendLine("praise: " + tip.name);
            }
        }
        // With the board hidden, the output is the dialogs and praise alone, still ending with the
        // "--" line.
        if (!DlgScene.singleton.IsVisible())
        {
            Console.Write(sb.ToString() + "--\n");
            return;
        }
        List<string> cells = new List<string>();
        foreach (HexagonNode node in SceneManager.singleton.GetAllHexagonNodes())
        {
            // The bomblet type is appended only when the cell has one.
            string bomblet = node.BombletType == Client.Scene.EnumBombletType.eBombletType_Undefined ? "" : " " + node.BombletType;
            cells.Add(string.Format("{0},{1} L{2}{3}", node.Pos.m_nX, node.Pos.m_nY, node.Level, bomblet));
        }
        // An ordinal sort fixes the order whatever order the nodes come in. '-' sorts before
        // digits, so "-1,0 L2" comes before "0,0 L1".
        cells.Sort(string.CompareOrdinal);
        sb.AppendLine("board: " + string.Join("; ", cells));
        List<string> piece = new List<string>();
        foreach (HexagonItem item in HexagonSet.singleton.ListHexagon)
        {
            piece.Add("L" + item.Level);
        }
        sb.AppendLine("piece: " + string.Join(" ", piece));
        // Every screen ends with a "--" line, so a reader can split the outputs.
        Console.Write(sb.ToString() + "--\n");
    }

    /// <summary>
    /// Walks active children depth-first and prints labels with text, checkbox states, named
    /// sprites and sprite groups.
    /// </summary>
    static void PrintWidgets(Transform parent, string prefix, StringBuilder sb)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            // Paths are relative to the dialog. The dialog's name, a slash and this path together
            // give what Find expects.
            string path = prefix + child.name;
            XUILabel label = child.GetComponent<XUILabel>();
            // Labels with empty text are left out.
            if (null != label && label.GetText().Length > 0)
            {
                sb.AppendLine("  " + path + ": " + label.GetText());
            }
            XUICheckBox checkBox = child.GetComponent<XUICheckBox>();
            if (null != checkBox)
            {
                sb.AppendLine("  " + path + (checkBox.bChecked ? " [x]" : " [ ]"));
            }
            XUISprite sprite = child.GetComponent<XUISprite>();
            // A named sprite is printed with its name in brackets. Otherwise a group whose name
            // starts with "Sprite" is printed as a bare path.
            if (null != sprite && !string.IsNullOrEmpty(sprite.SpriteName))
            {
                sb.AppendLine("  " + path + " (" + sprite.SpriteName + ")");
            }
            else if (null != child.GetComponent<XUIGroup>() && child.name.StartsWith("Sprite"))
            {
                // A mark drawn as a group of sprites, such as the new-record badge.
                sb.AppendLine("  " + path);
            }
            // Recursion reaches only active objects, since an inactive child is skipped with its
            // whole subtree.
            PrintWidgets(child, path + "/", sb);
        }
    }
}
