using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level table, the difficulty and level loading. A level's scene is named after it; its easy
/// version, when it has one, is a scene of its own.
/// </summary>
public static class LevelConfig
{
	static string difficultyKey = "difficulty";

	/// <summary>
	/// The name last given to LoadLevel, level or not.
	/// </summary>
	static string actualLevel = null;

	// name, world, collectables to win the star, seconds to win the star [, easy scene]
	static LevelInfo[] levels = {
		new LevelInfo("Intro", 1, 0, 60),
		new LevelInfo("Level1", 1, 5, 45),
		new LevelInfo("Level2", 1, 6, 60, "Level2Easy"),
		new LevelInfo("LevelP1", 1, 8, 90),
		new LevelInfo("BonusR", 1, 10, 60),
		new LevelInfo("Level3", 2, 6, 60),
		new LevelInfo("ExpFire", 2, 8, 75),
		new LevelInfo("Dragon", 2, 0, 120)
	};

	/// <summary>
	/// Every level but the intro, in table order.
	/// </summary>
	public static string[] GetAllLevels() {
		List<string> names = new List<string>();
		foreach (LevelInfo level in levels) {
			if (!level.GetName().Equals("Intro")) {
				names.Add(level.GetName());
			}
		}
		return names.ToArray();
	}

	public static string[] GetAllLevelsWorld(int world) {
		List<string> names = new List<string>();
		foreach (LevelInfo level in levels) {
			if (level.GetWorld() == world && !level.GetName().Equals("Intro")) {
				names.Add(level.GetName());
			}
		}
		return names.ToArray();
	}

	public static Difficulty GetDifficulty() {
		return (Difficulty)PlayerPrefs.GetInt(difficultyKey, (int)Difficulty.NORMAL);
	}

	/// <summary>
	/// Toggles NORMAL / EASY; kept in PlayerPrefs so it lasts.
	/// </summary>
	public static void ChangeDifficulty() {
		Difficulty next = GetDifficulty().Equals(Difficulty.EASY) ? Difficulty.NORMAL : Difficulty.EASY;
		PlayerPrefs.SetInt(difficultyKey, (int)next);
	}

	/// <summary>
	/// Loads any scene by name and remembers it as the actual level; on EASY a level with an easy
	/// version loads that scene instead.
	/// </summary>
	public static void LoadLevel(string name) {
		actualLevel = name;
		LevelInfo info = GetLevelInfo(name);
		if (info != null && info.GetEasyVersion() != null && GetDifficulty().Equals(Difficulty.EASY)) {
			SceneManager.LoadScene(info.GetEasyVersion());
		} else {
			SceneManager.LoadScene(name);
		}
	}

	public static void ReloadLevel() {
		SceneManager.LoadScene(GetInternalLevelName());
	}

	/// <summary>
	/// The level on screen; outside levels, the name last loaded (or the scene's name).
	/// </summary>
	public static string GetActualLevelName() {
		LevelInfo info = GetActualLevelInfo();
		if (info != null) {
			return info.GetName();
		}
		return actualLevel ?? GetInternalLevelName();
	}

	/// <summary>
	/// The level whose scene (normal or easy) is on screen, so also right after a reload or a
	/// scene loaded directly; null outside levels.
	/// </summary>
	public static LevelInfo GetActualLevelInfo() {
		foreach (LevelInfo level in levels) {
			if (IsSceneOf(level, GetInternalLevelName())) {
				return level;
			}
		}
		return null;
	}

	public static string GetInternalLevelName() {
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// "World 1 - LevelP1" for levels; other scenes read "Undefined - " and their name.
	/// </summary>
	public static string GetNiceDescriptiveLevelName() {
		LevelInfo info = GetActualLevelInfo();
		if (info == null) {
			return "Undefined - " + GetInternalLevelName();
		}
		return "World " + info.GetWorld() + " - " + info.GetName();
	}

	public static LevelInfo GetLevelInfo(string name) {
		foreach (LevelInfo level in levels) {
			if (level.GetName().Equals(name)) {
				return level;
			}
		}
		return null;
	}

	static bool IsSceneOf(LevelInfo level, string scene) {
		return scene.Equals(level.GetName()) || scene.Equals(level.GetEasyVersion());
	}
}
