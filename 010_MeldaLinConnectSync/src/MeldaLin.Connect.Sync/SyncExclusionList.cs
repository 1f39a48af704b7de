/*
 * Keeps a list of case-insensitive regular expressions and treats a filename as excluded when any
 * of them matches. Configure reads every value under a configuration section and expands variables
 * in it. It skips values that come out empty or still contain '#', and passes the rest to Add. Add
 * drops patterns whose text repeats an earlier one, and Configure logs any pattern that is not a
 * valid regex instead of failing.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MeldaLin.Connect.Common;

namespace MeldaLin.Connect.Sync
{
    public class SyncExclusionList : ISyncExclusionList
    {
        private readonly ILogger _logger;
        private readonly List<Regex> _patterns;

        public SyncExclusionList(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _patterns = new List<Regex>();
        }

        public IReadOnlyList<Regex> Patterns => _patterns.AsReadOnly();

        public void Add(string pattern)
        {
            if (string.IsNullOrEmpty(pattern))
            {
                throw new ArgumentNullException(nameof(pattern));
            }

            // Duplicates are judged by pattern text ignoring case, not by meaning: "a.*" and "A.*"
            // count as the same, while "a.*" and "a.+" do not.
            if (_patterns.Any(p => string.Compare(p.ToString(), pattern, StringComparison.OrdinalIgnoreCase) == 0))
            {
                _logger.LogInformation("Ignoring duplicate filename exclude expression : {0}", pattern);
                return;
            }

            // An invalid pattern makes the Regex constructor throw ArgumentException, which
            // Configure catches.
            _patterns.Add(new Regex(pattern, RegexOptions.IgnoreCase));
        }

        public bool IsExcluded(string filename)
        {
            // Matching is unanchored, so "tmp" excludes "a_tmp.log"; a pattern needs ^ and $ to
            // match only whole names. An empty list excludes nothing.
            return _patterns.Any(p => p.IsMatch(filename));
        }

        public SyncExclusionList Configure(IConfiguration configuration)
        {
            if (configuration == null) return this;

            // Keys are ignored and only values are used, so every leaf under the section becomes a
            // pattern.
            foreach (var (_, value) in configuration.AsEnumerable(true))
            {
                string rawPattern = value;
                string resolvedPattern = CommonUtils.ExpandVariables(rawPattern, true);
                
                if (string.IsNullOrEmpty(resolvedPattern)) continue;
                
                // Any '#' causes a skip, including one meant literally in a regex.
                if (resolvedPattern.Contains('#'))
                {
                    _logger.LogWarning("Skipping exclusion pattern with unresolved registry reference: {0}", rawPattern);
                    continue;
                }
                        
                try
                {
                    Add(resolvedPattern);
                }
                catch (ArgumentException e)
                {
                    _logger.LogWarning(e, "Error in file exclusion pattern : {0}", resolvedPattern);
                }
            }

            // Returns the same instance so creation and configuration can be chained.
            return this;
        }
    }
}
