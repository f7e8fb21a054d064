// Stand-in for the checking service: the synonyms of a word, read from WordNet's database (Debian's
// wordnet-base package): the word's synsets from index.<pos>, each synset's words and gloss from data.<pos>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CheckingServer
{
    public sealed class WordNetThesaurus
    {
        public const string DefaultFolder = "/usr/share/wordnet";

        private static readonly string[] PartsOfSpeech = { "noun", "verb", "adj", "adv" };

        /// <summary>An adjective's syntactic marker, such as "(p)", that follows the word in data.adj.</summary>
        private static readonly System.Text.RegularExpressions.Regex Marker = new System.Text.RegularExpressions.Regex(@"\([a-z]+\)$");

        private readonly string folder;

        public WordNetThesaurus(string folder)
        {
            this.folder = folder;
        }

        /// <summary>One meaning of a word: its part of speech, its gloss and its other words.</summary>
        public sealed class Sense
        {
            public string PartOfSpeech;
            public string Gloss;
            public List<string> Synonyms;
        }

        public List<Sense> Senses(string word)
        {
            var lemma = word.ToLowerInvariant();
            var senses = new List<Sense>();
            foreach (var pos in PartsOfSpeech)
            {
                var index = Path.Combine(folder, "index." + pos);
                var data = Path.Combine(folder, "data." + pos);
                if (!File.Exists(index) || !File.Exists(data))
                    continue;
                var entry = File.ReadLines(index).FirstOrDefault(l => l.StartsWith(lemma + " ", StringComparison.Ordinal));
                if (entry == null)
                    continue;
                // lemma pos synset_cnt p_cnt [ptr_symbol...] sense_cnt tagsense_cnt synset_offset...
                var fields = entry.Split(' ');
                int synsets = int.Parse(fields[2]), pointers = int.Parse(fields[3]);
                foreach (var offset in fields.Skip(6 + pointers).Take(synsets))
                    senses.Add(Read(data, long.Parse(offset), pos, lemma));
            }
            return senses;
        }

        /// <summary>The synset at the offset: offset lex_filenum ss_type w_cnt (word lex_id)... | gloss.</summary>
        private static Sense Read(string data, long offset, string pos, string lemma)
        {
            using (var stream = File.OpenRead(data))
            {
                stream.Seek(offset, SeekOrigin.Begin);
                var line = new StreamReader(stream, Encoding.UTF8).ReadLine() ?? "";
                var bar = line.IndexOf(" | ", StringComparison.Ordinal);
                var fields = (bar < 0 ? line : line.Substring(0, bar)).Split(' ');
                var count = Convert.ToInt32(fields[3], 16);
                var words = Enumerable.Range(0, count).Select(i => Marker.Replace(fields[4 + 2 * i], "").Replace('_', ' '))
                    .Where(w => !string.Equals(w, lemma, StringComparison.OrdinalIgnoreCase)).ToList();
                return new Sense { PartOfSpeech = pos, Gloss = bar < 0 ? "" : line.Substring(bar + 3).Trim(), Synonyms = words };
            }
        }
    }
}
