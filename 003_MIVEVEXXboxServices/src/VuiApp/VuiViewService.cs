/*
 * Tracks voice commands that a view adds to the VUI bar and takes them away again.
 * AddAllCustomVuiCommands turns each key and command pair into a VuiCommand and loads a grammar of
 * their phrases. Callers then place a tracked command on the bar's primary or secondary list, or
 * take it off, by its index. Recognition is stopped around grammar changes and restarted only if
 * it had been running. StartService and StopService do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.Services.VuiApp
{
    public class VuiViewService : IVuiViewService, IAppService
    {
        /// <summary>
        /// Kept in the order added; the index-based methods address commands by position in this
        /// list.
        /// </summary>
        private readonly List<VuiCommand> customViewVuiCommands = new List<VuiCommand>();
        /// <summary>
        /// One grammar for each non-empty add call, kept so RemoveAllCustomVuiCommands can unload
        /// each one.
        /// </summary>
        private readonly List<VuiGrammar> customViewVuiGrammers = new List<VuiGrammar>();

        public void AddAllCustomVuiCommands(List<KeyValuePair<string, ICommand>> viewCommands)
        {
            // A null or empty list changes nothing: recognition is not stopped and no grammar is
            // loaded.
            if (viewCommands != null && viewCommands.Count > 0)
            {
                bool isStopped = false;
                if (VuiBar.Current.IsRecognitionStarted)
                {
                    VuiBar.Current.StopRecognition();
                    isStopped = true;
                }

                var vuiGrammar = new VuiGrammar();
                foreach (var pair in viewCommands)
                {
                    string pairKey = pair.Key;
                    // The key serves as the semantic value, the display text and, below, the
                    // spoken phrase.
                    var vuiCommand = new VuiCommand { SemanticValue = pairKey, DisplayText = pairKey, Persistence = VuiPersistence.Reactivate, TargetCommand = pair.Value };
                    // Commands already tracked or already on either bar list are skipped and get
                    // no phrase in the grammar.
                    if (!customViewVuiCommands.Contains(vuiCommand) && !VuiBar.Current.PrimaryCommands.Contains(vuiCommand) && !VuiBar.Current.SecondaryCommands.Contains(vuiCommand))
                    {
                        vuiGrammar.AddPhrase(pairKey, pairKey);
                        customViewVuiCommands.Add(vuiCommand);    

                    }
                }
                // The grammar is stored and loaded even when every pair was skipped.
                customViewVuiGrammers.Add(vuiGrammar);

                VuiBar.Current.LoadGrammar(vuiGrammar);


                if (isStopped)
                {
                    VuiBar.Current.StartRecognition();
                }
            }
        }

        public void RemoveAllCustomVuiCommands()
        {
            if (customViewVuiCommands != null && customViewVuiCommands.Count > 0)
            {
                bool isStopped = false;
                if (VuiBar.Current.IsRecognitionStarted)
                {
                    VuiBar.Current.StopRecognition();
                    isStopped = true;
                }
                // Each tracked command is taken off the bar before the grammars are unloaded and
                // both lists are cleared.
                for (var customViewVuiCommandIndex = 0; customViewVuiCommandIndex < customViewVuiCommands.Count; customViewVuiCommandIndex++)
                {
                    RemoveCustomVuiBarCommandAt(customViewVuiCommandIndex);
                }

                foreach (var vuiGrammer in customViewVuiGrammers)
                {
                    VuiBar.Current.UnloadGrammar(vuiGrammer);
                }

                if (isStopped)
                {
                    VuiBar.Current.StartRecognition();
                }

                customViewVuiCommands.Clear();
                customViewVuiGrammers.Clear();
            }
        }

        /// <summary>
        /// An out-of-range index is ignored. The command leaves only the bar, not the tracked list,
        /// and the primary list is checked first.
        /// </summary>
        public void RemoveCustomVuiBarCommandAt(int index)
        {
            if (index < 0 || index >= customViewVuiCommands.Count)
            {
                return;
            }

            var vuiCommand = customViewVuiCommands[index];
            if (VuiBar.Current.PrimaryCommands.Contains(vuiCommand))
            {
                VuiBar.Current.PrimaryCommands.Remove(vuiCommand);
            }
            else if (VuiBar.Current.SecondaryCommands.Contains(vuiCommand))
            {
                VuiBar.Current.SecondaryCommands.Remove(vuiCommand);
            }
        }

        /// <summary>
        /// AddAllCustomVuiCommands does not put commands on the bar; this does, and only when the
        /// chosen list lacks the command.
        /// </summary>
        public void AddCustomVuiBarCommandAt(int index, bool isPrimary)
        {
            if (index < 0 || index >= customViewVuiCommands.Count)
            {
                return;
            }

            var vuiCommand = customViewVuiCommands[index];
            if (isPrimary && !VuiBar.Current.PrimaryCommands.Contains(vuiCommand))
            {
                VuiBar.Current.PrimaryCommands.Add(vuiCommand);
            }
            else if (!isPrimary && !VuiBar.Current.SecondaryCommands.Contains(vuiCommand))
            {
                VuiBar.Current.SecondaryCommands.Add(vuiCommand);
            }
        }

        public void StartService()
        {
        }

        public void StopService()
        {
        }
    }
}
