/*
 * Tracks the active tutorial notes. Each note is activated with the project's player when added
 * and deactivated on removal, and each step raises its event after the note's own call.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Tutorial.Notes.Data;

namespace ElleLia.VF.Tutorial.Notes.Logic
{
    public interface ITutorialNotesSceneManager
    {
        IReadOnlyList<TutorialNoteSO> ActiveNotes { get; }
        event Action<TutorialNoteSO> OnNoteShown;
        event Action<TutorialNoteSO> OnNoteRemoved;
        void CreateNote(TutorialNoteSO p_note);
        void RemoveNote(TutorialNoteSO p_note);
    }

    /// <summary>The notes shown to the player (Project.Player).</summary>
    public class TutorialNotesSceneManager : LogicManager<ISceneContainer>, ITutorialNotesSceneManager
    {
        private readonly List<TutorialNoteSO> _notes = new();

        public IReadOnlyList<TutorialNoteSO> ActiveNotes => _notes;

        public event Action<TutorialNoteSO> OnNoteShown;
        public event Action<TutorialNoteSO> OnNoteRemoved;

        public TutorialNotesSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void CreateNote(TutorialNoteSO p_note)
        {
            // Added before Activate, so ActiveNotes already holds the note while it activates.
            // Adding a note twice lists it twice.
            _notes.Add(p_note);
            p_note.Activate(Container.Project.Player);
            OnNoteShown?.Invoke(p_note);
        }

        public void RemoveNote(TutorialNoteSO p_note)
        {
            // Only a listed note is deactivated and announced, so a second removal does nothing.
            // Each call removes one occurrence.
            if (_notes.Remove(p_note))
            {
                p_note.Deactivate(Container.Project.Player);
                OnNoteRemoved?.Invoke(p_note);
            }
        }
    }
}
