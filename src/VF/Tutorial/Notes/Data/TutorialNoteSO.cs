/*
 * Base for tutorial notes: subclasses supply the display text and can remove themselves through
 * Destroy. Activate caches the input and notes managers from the player's scene, so overrides must
 * call it before using them, and Destroy depends on it.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Input.Logic;
using ElleLia.VF.Tutorial.Notes.Logic;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Notes.Data
{
    /// <summary>A tutorial hint shown to the player while active.</summary>
    public abstract class TutorialNoteSO : ScriptableObject
    {
        [SerializeField] private string _format;

        protected IInputSceneManager _inputSceneManager;
        private ITutorialNotesSceneManager _notesSceneManager;

        public string Format => _format;

        public virtual void Activate(IObjectContainer p_player)
        {
            _inputSceneManager = p_player.Scene.GetElement<IInputSceneManager>(true);
            _notesSceneManager = p_player.Scene.GetElement<ITutorialNotesSceneManager>(true);
        }

        public virtual void Deactivate(IObjectContainer p_player)
        {
        }

        public abstract string GetDisplayText();

        /// <summary>
        /// RemoveNote calls Deactivate, so this runs the subclass cleanup and raises OnNoteRemoved.
        /// </summary>
        protected void Destroy() => _notesSceneManager.RemoveNote(this);
    }
}
