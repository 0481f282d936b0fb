/*
 * Keeps one status model per repository URI in a single instance created on first access to
 * Instance. Repeated GetStatus calls with the same URI return the same model, so callers share its
 * state.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using CS2JS;

using CS2JS.JavaScript;

namespace Applications.Chat.UI
{
    class RepositoryManager
    {
        public static RepositoryManager Instance { get { return GetInstance(); } }

        static RepositoryManager _instance;

        Dictionary<String, Models.RepositoryStatusModel> _repositories;

        public RepositoryManager()
        {
            _repositories = new Dictionary<String, Models.RepositoryStatusModel>();
        }

        /// <summary>
        /// A null or empty uri returns null without caching; an unknown uri gets a new model with
        /// Location set, stored before it is returned.
        /// </summary>
        public Models.RepositoryStatusModel GetStatus(String uri)
        {
            Models.RepositoryStatusModel rv;

            if (Utility.IsEmptyString(uri))
            {
                rv = null;
            }
            else
            {
                if (!_repositories.TryGetValue(uri, out rv))
                {
                    rv = new Models.RepositoryStatusModel();
                    rv.Location = uri;

                    _repositories.Add(uri, rv);
                }
            }

            return rv;
        }

        static RepositoryManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new RepositoryManager();
            }

            return _instance;
        }
    }
}
