/*
 * Reads comma-separated records from three text resources and pushes the parsed numbers into the
 * shooting setup and the main camera. Awake loads the three TextAssets once, so it must have run
 * before any read. Every read call splits the whole text again on newline and picks one zero-based
 * line. ReadVectorPos and ReadQuaternionRot write into PlayerShooting.Instance and Camera.main,
 * while ReadCoreLines only returns the raw line, which TeamManager uses to build resource paths.
 */
using UnityEngine;
using System;
using System.Globalization;

public class DataLoader : MonoBehaviour {
    private static DataLoader _instance = null;
    private const string _corePath = "TextFiles/Core";
    private const string _vectorPosPath = "TextFiles/VectorPos";
    private const string _quaternionRotPath = "TextFiles/QuaternionRot";
    
    private TextAsset _core;
    private TextAsset _vectorPos;
    private TextAsset _quaternionRot;

    /// <summary>
    /// Found with FindObjectOfType on first access and then cached; it returns null while no
    /// DataLoader is in the scene.
    /// </summary>
    public static DataLoader Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<DataLoader>();
            }
            return _instance;
        }
    }

    void Awake() {
        // Resources.Load gives null when the asset is missing, and the as cast gives null for a
        // non-text asset; either leaves the field null, so the later read throws.
        _core = Resources.Load(_corePath) as TextAsset;
        _vectorPos = Resources.Load(_vectorPosPath) as TextAsset;
        _quaternionRot = Resources.Load(_quaternionRotPath) as TextAsset;
    }

    public string ReadCoreLines(int index) {
        // Splitting only on the newline character keeps any carriage return at the end of a line,
        // and an index past the last line throws.
        var lines = _core.text.Split("\n"[0]);
        return lines[index];
    }

    public void ReadVectorPos(int index) {
        var lines = _vectorPos.text.Split("\n"[0]);
        // A record needs ten comma-separated numbers: player xyz, ball xyz, camera xyz, then
        // xPower. Fewer throws. The numbers are read with a dot as decimal separator on any locale.
        var compoments = lines[index].Split(","[0]);

        float playerPosX = float.Parse(compoments[0], CultureInfo.InvariantCulture);
        float playerPosY = float.Parse(compoments[1], CultureInfo.InvariantCulture);
        float playerPosZ = float.Parse(compoments[2], CultureInfo.InvariantCulture);
        float ballPosX = float.Parse(compoments[3], CultureInfo.InvariantCulture);
        float ballPosY = float.Parse(compoments[4], CultureInfo.InvariantCulture);
        float ballPosZ = float.Parse(compoments[5], CultureInfo.InvariantCulture);
        float cameraPosX = float.Parse(compoments[6], CultureInfo.InvariantCulture);
        float cameraPosY = float.Parse(compoments[7], CultureInfo.InvariantCulture);
        float cameraPosZ = float.Parse(compoments[8], CultureInfo.InvariantCulture);
        float xPower = float.Parse(compoments[9], CultureInfo.InvariantCulture);

        PlayerShooting.Instance.BallPos = new Vector3(ballPosX, ballPosY, ballPosZ);
        Camera.main.transform.position = new Vector3(cameraPosX, cameraPosY, cameraPosZ);
        PlayerShooting.Instance.PlayerPos = new Vector3(playerPosX, playerPosY, playerPosZ);
        PlayerShooting.Instance.XPower = xPower;
    }

    public void ReadQuaternionRot(int index) {
        var lines = _quaternionRot.text.Split("\n"[0]);
        // Nine numbers are needed, read as Euler angles for player, ball and camera in that order;
        // the camera angles are applied straight to its transform.
        var compoments = lines[index].Split(","[0]);

        float playerRotX = float.Parse(compoments[0], CultureInfo.InvariantCulture);
        float playerRotY = float.Parse(compoments[1], CultureInfo.InvariantCulture);
        float playerRotZ = float.Parse(compoments[2], CultureInfo.InvariantCulture);
        float ballRotX = float.Parse(compoments[3], CultureInfo.InvariantCulture);
        float ballRotY = float.Parse(compoments[4], CultureInfo.InvariantCulture);
        float ballRotZ = float.Parse(compoments[5], CultureInfo.InvariantCulture);
        float cameraRotX = float.Parse(compoments[6], CultureInfo.InvariantCulture);
        float cameraRotY = float.Parse(compoments[7], CultureInfo.InvariantCulture);
        float cameraRotZ = float.Parse(compoments[8], CultureInfo.InvariantCulture);

        PlayerShooting.Instance.BallRot = new Vector3(ballRotX, ballRotY, ballRotZ);
        Camera.main.transform.eulerAngles = new Vector3(cameraRotX, cameraRotY, cameraRotZ);
        PlayerShooting.Instance.PlayerRot = new Vector3(playerRotX, playerRotY, playerRotZ);
    }
}
