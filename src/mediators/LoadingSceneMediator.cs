/*
 * Runs once in the first scene through GameBaseMediator.init. It parses the language TextAsset
 * into GamePorxy.languageDic. It copies the saved settings from PlayerPrefs into GamePorxy, using
 * the defaults when a key is missing: languageId 1, music and sound on, and each key_*_mr binding.
 * Only after all of that does it start loading startCG asynchronously, so later scenes find the
 * table and the bindings already in place.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.model;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// The first scene. It reads the language table and the saved settings (language, key
    /// bindings, music and sound) into GamePorxy, then loads the intro.
    /// </summary>
    public class LoadingSceneMediator : GameBaseMediator
    {
        protected override void init()
        {
            GamePorxy.getInstance().languageDic = readLanguage(Resources.Load<TextAsset>("language").text);
            // languageId must be a key of the table above, from 1 to the language count;
            // getLanguage throws for any other value.
            GamePorxy.getInstance().languageId = PlayerPrefs.GetInt("languageId", 1);
            GamePorxy.getInstance().isMusic = PlayerPrefs.GetInt("isMusic", 1);
            GamePorxy.getInstance().isSound = PlayerPrefs.GetInt("isSound", 1);
            HeroVO heroVO = GamePorxy.getInstance().heroVO;
            heroVO.key_moveU = PlayerPrefs.GetString("key_moveU", heroVO.key_moveU_mr);
            heroVO.key_moveD = PlayerPrefs.GetString("key_moveD", heroVO.key_moveD_mr);
            heroVO.key_moveL = PlayerPrefs.GetString("key_moveL", heroVO.key_moveL_mr);
            heroVO.key_moveR = PlayerPrefs.GetString("key_moveR", heroVO.key_moveR_mr);
            heroVO.key_attack = PlayerPrefs.GetString("key_attack", heroVO.key_attack_mr);
            heroVO.key_jump = PlayerPrefs.GetString("key_jump", heroVO.key_jump_mr);
            heroVO.key_ss = PlayerPrefs.GetString("key_ss", heroVO.key_ss_mr);
            heroVO.key_hd = PlayerPrefs.GetString("key_hd", heroVO.key_hd_mr);
            heroVO.key_esc = PlayerPrefs.GetString("key_esc", heroVO.key_esc_mr);
            heroVO.key_enter = PlayerPrefs.GetString("key_enter", heroVO.key_enter_mr);
            SceneManager.LoadSceneAsync("startCG");
        }

        /// <summary>
        /// Tab-separated: each row is a key and one cell per language; the row "name" names the
        /// languages. An empty cell reads the first language's text.
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> readLanguage(string table)
        {
            // Dropping \r lets files with Windows line ends split the same way as files that use
            // only \n.
            string[] lines = table.Replace("\r", "").Split('\n');
            int count = 0;
            foreach (string line in lines)
            {
                // The language count is the widest row's cells minus the key cell, so one long row
                // adds a language to every row.
                count = Math.Max(count, line.Split('\t').Length - 1);
            }
            Dictionary<int, Dictionary<string, string>> dic = new Dictionary<int, Dictionary<string, string>>();
            for (int i = 1; i <= count; i++)
            {
                dic[i] = new Dictionary<string, string>();
            }
            foreach (string line in lines)
            {
                string[] cells = line.Split('\t');
                // Blank lines and lines without a tab hold no text and are skipped.
                if (cells.Length < 2)
                {
                    continue;
                }
                for (int i = 1; i <= count; i++)
                {
                    // Example: with a count of 2, the row "ok\tOK" gives dic[1]["ok"] = "OK" and
                    // dic[2]["ok"] = "OK". If a key repeats, the last row wins.
                    dic[i][cells[0]] = i < cells.Length && cells[i] != "" ? cells[i] : cells[1];
                }
            }
            return dic;
        }
    }
}
