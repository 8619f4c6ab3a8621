/*
 * Builds and serves fixed, hand-authored lists of track piece types keyed by segment type,
 * together with a difficulty rating for each segment type. PopulateSegmentDictionary creates both
 * static tables, sets every difficulty slot to Impossible, then runs the builder methods; each
 * builder adds its piece list to the dictionary and overwrites its own difficulty slot. Callers
 * either read SegmentTable, which builds the tables on first access, or queue pieces.
 * QueueSegmentWithType copies one segment's pieces onto the end of a caller's list, and
 * QueueSegmentWithDifficulty picks a random segment type of the requested difficulty and passes it
 * to QueueSegmentWithType. The tables are static, so all callers share one copy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Held as a ScriptableObject; apart from the Pieces list, every member shown here is static.
/// </summary>
public class TrackSegment : ScriptableObject {
    /// <summary>
    /// Segment identifiers. Each value's int cast doubles as an index into
    /// mDifficultyBySegmentType, so the order and count of members matter. A type gets a dictionary
    /// entry only when a builder called from PopulateSegmentDictionary adds one.
    /// </summary>
    public enum SegmentType {
        NONE,

        MainCity,
        ShootTarget,
        CatchEnemy,
        NewEnemy,
        Tank,
        MainCity1,
        MainCity2,
        MainCity3,
        NewEnemyBoss,

        Intro,
        RightLedgeGapLeftLedge,
        DEMO,
        MineDuck,

        TutorialJump,
        TutorialTurn,
        TutorialSlide,
        TutorialTilt,
        TutorialMeter,

        TutorialMineTurn,
        TutorialMineDuck,

        /// <summary>
        /// Not a real segment. Its value, 21 (one more than TutorialMineDuck), sizes the difficulty
        /// list and bounds both loops over it, so it must stay last and new types must go above it.
        /// </summary>
        Total
    };

    /// <summary>
    /// Rating stored per segment type and matched by QueueSegmentWithDifficulty.
    /// </summary>
    public enum SegmentDifficulty
    {
        Tutorial,
        Easy,
        Medium,
        Hard,
        /// <summary>
        /// Default given to every segment type before the builders run, so a type that no builder
        /// rates stays Impossible.
        /// </summary>
        Impossible
    }

    public List<TrackPiece.PieceType> Pieces;

    /// <summary>
    /// Maps a segment type to its ordered piece list. It is null until PopulateSegmentDictionary
    /// runs and is replaced by a new dictionary each time that method is called.
    /// </summary>
    static Dictionary<SegmentType, List<TrackPiece.PieceType>> mSegmentTable = null;
    /// <summary>
    /// Difficulty per segment type, indexed by (int)SegmentType, with exactly Total entries after
    /// population. Because it is a list, every type has a slot, including types without pieces.
    /// </summary>
    static List<SegmentDifficulty> mDifficultyBySegmentType = null;
    /// <summary>
    /// Builders such as this one need PopulateSegmentDictionary to have created both tables first.
    /// Each may run only once per population, because Dictionary.Add throws on a key already
    /// present.
    /// </summary>
    static void MineDuckTrack()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();
        pieces.Add(TrackPiece.PieceType.kTPMineEntrance);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineSlideUnder);

        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineExit);
        // Thirteen pieces: a mine entrance, then three repeats of two straights followed by a
        // slide-under, then two more straights and the exit.
        mSegmentTable.Add(SegmentType.MineDuck, pieces);
        // Overwrites the Impossible default in this type's slot; the index is the enum's int
        // value, 13 here.
        mDifficultyBySegmentType[(int)SegmentType.MineDuck] = SegmentDifficulty.Tutorial;
    }
    //---------------------------------------------------------------------------------------------

    static void IntroTrack()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPStumble);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);

        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPCurveRight);
        // Ten mixed obstacle pieces rated Tutorial, so QueueSegmentWithDifficulty can pick this
        // segment alongside the dedicated tutorial segments.
        mSegmentTable.Add(SegmentType.Intro, pieces);
        mDifficultyBySegmentType[(int)SegmentType.Intro] = SegmentDifficulty.Tutorial;
    }
    //---------------------------------------------------------------------------------------------

    static void EnemyTrack()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();

        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);

        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        mSegmentTable.Add(SegmentType.NewEnemy, pieces);
        mDifficultyBySegmentType[(int)SegmentType.NewEnemy] = SegmentDifficulty.Medium;
    }

    /// <summary>
    /// Shortest segment: four kTPNor pieces stored under the TutorialMeter key.
    /// </summary>
    static void TutorialMeter()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        mSegmentTable.Add(SegmentType.TutorialMeter, pieces);
        mDifficultyBySegmentType[(int)SegmentType.TutorialMeter] = SegmentDifficulty.Tutorial;
    }
    /// <summary>
    /// Eighteen pieces: runs of straight intro pieces broken by kTPNor and by single ledge-start
    /// pieces that alternate right, left, right, ending on a left curve.
    /// </summary>
    static void TutorialTilt()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightStart);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftStart);
        pieces.Add(TrackPiece.PieceType.kTPCurveRight);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightStart);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);

        mSegmentTable.Add(SegmentType.TutorialTilt, pieces);
        mDifficultyBySegmentType[(int)SegmentType.TutorialTilt] = SegmentDifficulty.Tutorial;
    }

    /// <summary>
    /// Twenty pieces: straight intro runs with two slide-unders, then a kTPJumpOrSlide, a kTPNor
    /// and a closing left curve.
    /// </summary>
    static void TutorialSlide()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPJumpOrSlide);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);

        mSegmentTable.Add(SegmentType.TutorialSlide, pieces);
        mDifficultyBySegmentType[(int)SegmentType.TutorialSlide] = SegmentDifficulty.Tutorial;
    }

    /// <summary>
    /// Twenty-two pieces: straight intro runs separated by two right turns and then two left turns,
    /// closing with a left curve.
    /// </summary>
    static void TutorialTurn()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPTurnRight);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPTurnRight);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPTurnLeft);

        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPTurnLeft);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);

        mSegmentTable.Add(SegmentType.TutorialTurn, pieces);
        mDifficultyBySegmentType[(int)SegmentType.TutorialTurn] = SegmentDifficulty.Tutorial;
    }
    static void TutorialJump()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();

        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);

        // Twenty-three pieces: runs of ten, four and five straight intro pieces, each run followed
        // by a jump, then a left curve.
        mSegmentTable.Add(SegmentType.TutorialJump, pieces);
        mDifficultyBySegmentType[(int)SegmentType.TutorialJump] = SegmentDifficulty.Tutorial;
    }

    /// <summary>
    /// Nineteen mine pieces. The list starts on a mine left curve with no entrance piece, then runs
    /// of straights separated by left, right and left turns.
    /// </summary>
    static void TutorialMineTurn()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();
        pieces.Add(TrackPiece.PieceType.kTPMineCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);

        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineTurnLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineTurnRight);

        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineTurnLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);

        // The segment ends on kTPMineCurve rather than an exit piece.
        pieces.Add(TrackPiece.PieceType.kTPMineCurve);
        mSegmentTable.Add(SegmentType.TutorialMineTurn, pieces);
        mDifficultyBySegmentType[(int)SegmentType.TutorialMineTurn] = SegmentDifficulty.Tutorial;
    }

    /// <summary>
    /// Nineteen mine pieces: runs of seven, five and three straights, each followed by a
    /// slide-under, then a closing kTPMineCurve.
    /// </summary>
    static void TutorialMineDuck()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();

        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);

        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineSlideUnder);

        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPMineCurve);

        mSegmentTable.Add(SegmentType.TutorialMineDuck, pieces);
        mDifficultyBySegmentType[(int)SegmentType.TutorialMineDuck] = SegmentDifficulty.Tutorial;
    }

    /// <summary>
    /// Two ledge runs separated by a jump. After four straight intro pieces come a right ledge
    /// (start, two middles, end), a jump, then a left ledge with three middles.
    /// </summary>
    static void RightLedgeGapLeftLedgeTrack()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlatIntro);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightStart);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightEnd);

        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftStart);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftEnd);

        mSegmentTable.Add(SegmentType.RightLedgeGapLeftLedge, pieces);
        // The only segment rated Hard, so QueueSegmentWithDifficulty(Hard) finds one match;
        // Random.Range(0, 1) returns 0, and this segment is always chosen.
        mDifficultyBySegmentType[(int)SegmentType.RightLedgeGapLeftLedge] = SegmentDifficulty.Hard;
    }

    /// <summary>
    /// One long list that joins open-ground, stairs, mine and forest sections. Each Start piece is
    /// followed by Middle pieces and closed by its matching End, and each entrance is closed by its
    /// exit before the next section begins.
    /// </summary>
    static void DemoTrack()
    {
        List<TrackPiece.PieceType> pieces = new List<TrackPiece.PieceType>();

        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPZipLine);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPJumpOrSlide);

        pieces.Add(TrackPiece.PieceType.kTPCurveRight);
        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPCurveRight);
        pieces.Add(TrackPiece.PieceType.kTPSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPCurveRight);

        pieces.Add(TrackPiece.PieceType.kTPUpStairsStart);
        pieces.Add(TrackPiece.PieceType.kTPUpStairsMiddle);
        pieces.Add(TrackPiece.PieceType.kTPUpStairsMiddle);
        pieces.Add(TrackPiece.PieceType.kTPUpStairsMiddle);
        pieces.Add(TrackPiece.PieceType.kTPUpStairsMiddle);
        pieces.Add(TrackPiece.PieceType.kTPUpStairsMiddle);
        pieces.Add(TrackPiece.PieceType.kTPUpStairsMiddle);
        pieces.Add(TrackPiece.PieceType.kTPUpStairsMiddle);
        pieces.Add(TrackPiece.PieceType.kTPUpStairsEnd);

        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPBridge);

        pieces.Add(TrackPiece.PieceType.kTPTurnLeft);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPTurnRight);

        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPCurveLeft);

        // The mine section runs from this entrance to the kTPMineExit below. Every piece in
        // between uses a mine variant.
        pieces.Add(TrackPiece.PieceType.kTPMineEntrance);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveRight);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveRight);

        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeLeftStart);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeLeftEnd);

        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);

        pieces.Add(TrackPiece.PieceType.kTPMineLedgeRightStart);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPMineLedgeRightEnd);
        pieces.Add(TrackPiece.PieceType.kTPMineCurve);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveLeft);
        pieces.Add(TrackPiece.PieceType.kTPMineCurveRight);
        pieces.Add(TrackPiece.PieceType.kTPMineStraight);
        pieces.Add(TrackPiece.PieceType.kTPMineExit);

        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPSlideUnder);
        pieces.Add(TrackPiece.PieceType.kTPNor);
        pieces.Add(TrackPiece.PieceType.kTPNor);

        pieces.Add(TrackPiece.PieceType.kTPLedgeRightStart);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeRightEnd);

        pieces.Add(TrackPiece.PieceType.kTPJumpOver);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftStart);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftMiddle);
        pieces.Add(TrackPiece.PieceType.kTPLedgeLeftEnd);


        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        pieces.Add(TrackPiece.PieceType.kTPStraightFlat);
        // The forest section likewise runs from its entrance to kTPForestExit, which is the last
        // piece of the segment.
        pieces.Add(TrackPiece.PieceType.kTPForestEntrance);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);

        pieces.Add(TrackPiece.PieceType.kTPForestTurnLeft);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestTurnRight);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestTurnRight);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestStraight);

        pieces.Add(TrackPiece.PieceType.kTPForestStraight);
        pieces.Add(TrackPiece.PieceType.kTPForestExit);
        // Despite its length, the DEMO segment is rated Tutorial, so it is a candidate whenever
        // Tutorial difficulty is requested.
        mSegmentTable.Add(SegmentType.DEMO, pieces);
        mDifficultyBySegmentType[(int)SegmentType.DEMO] = SegmentDifficulty.Tutorial;
    }


    //---------------------------------------------------------------------------------------------
    public static Dictionary<SegmentType, List<TrackPiece.PieceType>> SegmentTable {
        // Lazy initialisation. After this getter, lookups are safe.
        get {
            // Only the dictionary is checked. PopulateSegmentDictionary assigns both tables at its
            // start, so the difficulty list is non-null whenever the dictionary is.
            if(mSegmentTable == null) {
                PopulateSegmentDictionary();
            }
            return mSegmentTable;
        }
    }

    //---------------------------------------------------------------------------------------------

    public static void PopulateSegmentDictionary() {
        // Fresh containers discard anything built by an earlier call, which lets the builders' Add
        // calls run again without duplicate-key exceptions.
        mSegmentTable = new Dictionary<SegmentType, List<TrackPiece.PieceType>>();
        // The constructor argument only reserves capacity. The list is still empty, so the loop
        // below must add all Total entries before any builder writes to a slot by index.
        mDifficultyBySegmentType = new List<SegmentDifficulty>((int)SegmentType.Total);
        for(int i = 0; i < (int)SegmentType.Total; i++)
        {
            // Default for every slot, including NONE and types that have no builder.
            mDifficultyBySegmentType.Add(SegmentDifficulty.Impossible);
        }
        // Builder order does not change the result, because each builder adds its own key and
        // writes only its own slot.
        IntroTrack();
        RightLedgeGapLeftLedgeTrack();
        DemoTrack();
        MineDuckTrack();

        TutorialJump();
        TutorialTurn();
        TutorialSlide();
        TutorialTilt();
        TutorialMeter();
        TutorialMineTurn();
        TutorialMineDuck();
    }



    //---------------------------------------------------------------------------------------------

    public static void QueueSegmentWithType(SegmentType segmentType, List<TrackPiece.PieceType> queueList)
    {
        // Reading SegmentTable builds the tables on first use. A type with no entry, such as NONE,
        // leaves queueList unchanged.
        if (!SegmentTable.ContainsKey(segmentType))
        {
            return;
        }
        
        List<TrackPiece.PieceType> tempList = SegmentTable[segmentType];
        if (tempList == null)
            return;

        // Appends the segment after whatever the caller has already queued; queueList must be
        // non-null. AddRange copies the enum values, so later edits to queueList do not change the
        // shared table.
        queueList.AddRange(tempList);
    }

    //---------------------------------------------------------------------------------------------

    public static void QueueSegmentWithDifficulty(SegmentDifficulty difficulty, List<TrackPiece.PieceType> queueList)
    {
        // Collects the int value of every segment type whose difficulty matches the request.
        List<int> matchedSegmentType = new List<int>();
        // Reads the difficulty list directly, so the tables are populated first if
        // SegmentTable was never accessed beforehand.
        if (mSegmentTable == null || mDifficultyBySegmentType == null)
        {
            PopulateSegmentDictionary();
        }
        // Scans all Total slots, so a type without pieces is also a candidate when its rating
        // matches.
        for (int i = 0; i < (int)SegmentType.Total; i++)
        {
            if (mDifficultyBySegmentType[i] == difficulty)    
            {
                matchedSegmentType.Add(i);
            }
        }

        // When no segment type carries the requested difficulty, queueList is left unchanged.
        if (matchedSegmentType.Count == 0)
            return;
        // Random.Range with int arguments excludes the upper bound, so the index falls in 0 to
        // Count-1. For Tutorial, the matches are 10, 12, 13 and 14 through 20, ten types in all. A
        // roll of 3 gives 14, TutorialJump, and its 23 pieces are queued.
        SegmentType segmentType = (SegmentType)matchedSegmentType[UnityEngine.Random.Range(0, matchedSegmentType.Count)];
        // For Impossible, every match lies in NONE through NewEnemyBoss, and none of those has a
        // table entry, so the call queues nothing.
        QueueSegmentWithType(segmentType, queueList);
    }
}
