/*
 * Records for one document its genre and, for each spellchecking app, how many times the setting
 * was toggled and its last known enabled state.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Tracking
{
	public class DocumentSpellcheckingSettingStat
	{
		readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<DocumentAlertsStat>();

		readonly ConcurrentDictionary<SpellcheckingApp, int> settingSwitchedNum;
		readonly ConcurrentDictionary<SpellcheckingApp, bool> finalState;

		public string DocumentGenre { get; private set; }

		public int GetSettingSwitchedNum(SpellcheckingApp app)
		{
			// Apps never toggled report 0.
			if (settingSwitchedNum.TryGetValue(app, out var val)) return val;
			return 0;
		}

		public bool? GetFinalState(SpellcheckingApp app)
		{
			// Returns null for apps that were neither initialised nor toggled.
			if (finalState.TryGetValue(app, out var val)) return val;
			return null;
		}

		public DocumentSpellcheckingSettingStat()
		{
			settingSwitchedNum = new ConcurrentDictionary<SpellcheckingApp, int>();
			finalState = new ConcurrentDictionary<SpellcheckingApp, bool>();
			this.DocumentGenre = string.Empty;
		}

		public void SetGenre(string newGenre)
		{
			this.DocumentGenre = newGenre;
		}

		public void InitSpellcheckingApps(string genre, IDictionary<SpellcheckingApp, bool> enabledApps)
		{
			try
			{
				this.DocumentGenre = genre;
				// The update delegate keeps the existing value, so this only fills in apps with no
				// state yet and never overwrites a state set by ToggleApp.
				enabledApps.ToList().ForEach(x => finalState.AddOrUpdate(x.Key, x.Value, (_, v) => v));
			}
			catch (Exception ex)
			{
				log.ErrorException("Couldn't InitSpellcheckingApps", ex);
			}
		}

		public void ToggleApp(SpellcheckingApp app, bool enabled)
		{
			try
			{
				// The first toggle stores 1 and each later toggle adds 1. The final state is
				// overwritten with the latest value.
				settingSwitchedNum.AddOrUpdate(app, 1, (_, v) => v + 1);
				finalState.AddOrUpdate(app, enabled, (_, __) => enabled);
			}
			catch (Exception ex)
			{
				log.ErrorException("Couldn't ToggleApp", ex);
			}
		}

	}
}
