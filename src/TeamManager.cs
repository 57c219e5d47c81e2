/*
 * Builds Resources paths for sprites, textures and sounds from team names, skin colours and lines
 * of the core text file, and loads the assets by type. Each getter returns null when no asset of
 * that type exists at the path. The object persists across scene loads, and the image getters
 * depend on DataLoader.Instance being present.
 */
using UnityEngine;
using System;

public class TeamManager : MonoBehaviour {
    private static TeamManager _instance = null;

    public static TeamManager Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<TeamManager>();
            }
            return _instance;
        }
    }

    void Start() {
        DontDestroyOnLoad(gameObject);
    }

    public Sprite GetPlayerImage(int index) {
        // A core line holding Name yields Players/Name_Main.0000; the flag getter uses the same
        // line as its file name.
        string tmpPath = "Players/" + DataLoader.Instance.ReadCoreLines(index) + "_Main.0000";
        return (Sprite)Resources.Load(tmpPath, typeof(Sprite));
    }

    public Sprite GetFlagImage(int index) {
        string tmpPath = "Flags/" + DataLoader.Instance.ReadCoreLines(index);
        return (Sprite)Resources.Load(tmpPath, typeof(Sprite));
    }

    public Texture GetPlayerTexture(string teamName) {
        string tmpPath = "Uniforms/" + teamName + " " + 10;
        return (Texture)Resources.Load(tmpPath, typeof(Texture));
    }

    public Texture GetPlayerHairTexture() {
        String[] hairTextureNames = new String[] { "BlackHair", "BlondeHair", "BrownHair" };
        // Random.Range with int bounds excludes the upper one, so each of the three names is
        // picked with equal chance.
        string tmpPath = "HairTextures/" + hairTextureNames[UnityEngine.Random.Range(0, hairTextureNames.Length)];
        return (Texture)Resources.Load(tmpPath, typeof(Texture));
    }

    public Texture GetPlayerSkinTexture(string skinColor) {
        string tmpPath = "SkinTextures/" + skinColor + "Skin";
        return (Texture)Resources.Load(tmpPath, typeof(Texture));
    }

    public AudioClip GetTeamCrowdSound(string teamName) {
        string tmpPath = "Sounds/" + teamName;
        return (AudioClip)Resources.Load(tmpPath, typeof(AudioClip));
    }
}
