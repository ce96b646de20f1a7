/*
 * Holds two fixed tables of UI strings under the same keys and serves each lookup from the table
 * that Init picked from the system language; until Init runs, lookups use English.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI texts in English and Chinese, chosen by the system language at Init.
/// </summary>
public static class Localization
{
    /// <summary>
    /// The two password entries hold the same words in both tables. The "{0}" in the hint texts is
    /// filled by string.Format at the call site.
    /// </summary>
    static readonly Dictionary<string, string> english = new Dictionary<string, string>
    {
        { "Guest", "Guest" },
        { "BraveHint", "Brave mode: every snake has a cannon!" },
        { "TreasureHint", "Treasure mode: every food is a coin!" },
        { "BackHint", "Press back again to go home" },
        { "BravePassword", "brave" },
        { "TreasurePassword", "treasure" },
        { "Skill0", "Rush" },
        { "Skill1", "Cannon" },
        { "Skill2", "Sneak" },
        { "KillsHint", "You killed {0}" },
        { "ComboHint", "{0} kills combo!" },
    };

    static readonly Dictionary<string, string> chinese = new Dictionary<string, string>
    {
        { "Guest", "游客" },
        { "BraveHint", "勇者模式：每条蛇都有大炮！" },
        { "TreasureHint", "寻宝模式：每个食物都是金币！" },
        { "BackHint", "再按一次返回主页" },
        { "BravePassword", "brave" },
        { "TreasurePassword", "treasure" },
        { "Skill0", "冲刺" },
        { "Skill1", "大炮" },
        { "Skill2", "潜行" },
        { "KillsHint", "你击杀了{0}" },
        { "ComboHint", "{0}连杀！" },
    };

    /// <summary>
    /// English is the table in use until Init runs.
    /// </summary>
    static Dictionary<string, string> texts = english;

    public static void Init()
    {
        // The language is read only when Init is called; a later change of system language takes
        // effect only after Init is called again.
        texts = GetLanguage() == "CN" ? chinese : english;
    }

    public static string GetLanguage()
    {
        var language = Application.systemLanguage;
        // All three Chinese variants map to "CN", and every other language maps to "EN".
        var chineseLanguage = language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional;
        return chineseLanguage ? "CN" : "EN";
    }

    public static string GetText(string key)
    {
        // A key missing from the current table throws a KeyNotFoundException rather than returning
        // a default.
        return texts[key];
    }
}
