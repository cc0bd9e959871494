/*
 * Displays a guide character and a message under this transform, building the character object and
 * its labels on each ChangeData call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>案内役のキャラクターと台詞の表示</summary>
public partial class GuideView : MonoBehaviour
{
    public UILabel MessageLabel;

    private GameObject characterObject;
    private GuideCharacter currentCharacter;

    public void ChangeData(GuideCharacter character, string message)
    {
        ChangeData(character, message, null);
    }

    /// <param name="loaded">キャラクターを読み込んだら呼ぶ</param>
    public void ChangeData(GuideCharacter character, string message, Action loaded)
    {
        currentCharacter = character;
        characterObject = AbstractWidget.AddChild(transform, "Character");
        // The character appears as its ToString text on a label inside the new character object.
        AbstractWidget.AddLabel(characterObject.transform, "CharacterLabel", character.ToString());
        MessageLabel = AbstractWidget.AddLabel(transform, "MessageLabel", message);
        if (loaded != null)
        {
            // loaded runs at once, before ChangeData returns.
            loaded();
        }
    }

    public GameObject GetCharacterObject()
    {
        return characterObject;
    }

    public bool isLoadedCurrentCharacter()
    {
        // True once ChangeData has run at least once.
        return characterObject != null;
    }
}
