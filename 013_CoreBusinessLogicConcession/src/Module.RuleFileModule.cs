/*
 * Loads a module's rules from a text file in the application base directory into the Rules
 * dictionary, one rule per line, when the Module constructor calls LoadRule.
 */
using System;
using System.IO;

namespace Core.BusinessLogic.Concession
{
    public abstract class RuleFileModule : Module
    {
        public abstract string RuleFileName { get; }

        protected override void LoadRule()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            this.LoadRuleFromFile(Path.Combine(baseDir, RuleFileName));
        }

        protected virtual void LoadRuleFromFile(string filePath)
        {
            var dic = this.Rules;
            // A blank or malformed line throws from the Rule constructor and ends the load.
            dic.Clear();

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(fs))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    Rule rule = new Rule(line);
                    // A later line with the same key replaces the earlier rule.
                    if (dic.ContainsKey(rule.Key))
                    {
                        dic[rule.Key] = rule;
                    }
                    else
                    {
                        dic.Add(rule.Key, rule);
                    }
                }
            }
        }
    }
}
