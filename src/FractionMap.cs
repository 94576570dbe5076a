/*
 * Holds the relation between every pair of character fractions as a square table indexed by
 * CharacterFraction values, exposed as a lazily loaded singleton asset. The 2D array is not the
 * stored form. Save flattens it row by row into serializedFractionRelations, and Load rebuilds it
 * from that list. The Instance getter loads the asset from Resources or creates an empty one,
 * sizes the table to the enum's name count and calls Load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FractionMap : ScriptableObject
{
    private static FractionMap instance;

    public static FractionMap Instance
    {
        get
        {
            if (instance == null)
                instance = Resources.Load<FractionMap>("FractionMap");

            if (instance == null)
            {
                instance = ScriptableObject.CreateInstance<FractionMap>();
            }

            // The table is built and loaded from the serialized list on first access only.
            if (instance.fractionRelations == null)
            {
                // The table side equals the number of enum names, so enum values must run from 0
                // to count-1 to be valid indices.
                int elCount = Enum.GetNames(typeof(CharacterFraction)).Length;
                instance.fractionRelations = new CharacterRelation[
                     elCount,
                        elCount];
                instance.Load();
            }

            return instance;
        }
    }

    public CharacterRelation[,] fractionRelations;
    public List<CharacterRelation> serializedFractionRelations = new List<CharacterRelation>();

    public CharacterRelation GetRelation(CharacterFraction a, CharacterFraction b)
    {
        // Stored as [b, a]: GetRelation(X, Y) reads row Y, column X, and SetRelation uses the same
        // order, so the two agree.
        return fractionRelations[(int)b, (int)a];
    }

    public void SetRelation(CharacterFraction a, CharacterFraction b, CharacterRelation relation)
    {
        fractionRelations[(int)b, (int)a] = relation;
    }

    /// <summary>
    /// Writes to the singleton instance rather than this object; changes reach the list only after
    /// calling it.
    /// </summary>
    public void Save()
    {
        instance.serializedFractionRelations.Clear();
        for (int i = 0; i < instance.fractionRelations.GetLength(0); i++)
        {
            for (int j = 0; j < instance.fractionRelations.GetLength(1); j++)
            {
                instance.serializedFractionRelations.Add(
                    instance.fractionRelations[i, j]);
            }
        }
    }

    public void Load()
    {
        // A missing, empty or wrongly sized list leaves the table at defaults and replaces the
        // list with an empty one. Example: 4 fractions need 16 cells, so a stored list of 9 is
        // discarded.
        if (instance.serializedFractionRelations == null
            || instance.serializedFractionRelations.Count == 0
            || instance.serializedFractionRelations.Count
                != instance.fractionRelations.Length)
        {
            instance.serializedFractionRelations
                = new List<CharacterRelation>(
                instance.fractionRelations.Length);
            return;
        }

        // Reads the list in the same row-major order Save writes it.
        int counter = 0;
        for (int i = 0; i < instance.fractionRelations.GetLength(0); i++)
        {
            for (int j = 0; j < instance.fractionRelations.GetLength(1); j++)
            {
                instance.fractionRelations[i, j]
                    = instance.serializedFractionRelations[counter];
                ++counter;
            }
        }
    }
}
