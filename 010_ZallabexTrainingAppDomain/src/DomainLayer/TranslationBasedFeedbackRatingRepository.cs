/*
 * Builds feedback ratings from the keys of a translation repository. The prefix rules classify
 * every key as a rating, an explanation or neither. Once all keys have arrived, each rating key,
 * taken in ascending score order, yields one FeedbackRating holding its translated caption, its
 * score and the translations of its explanations. Explanations whose score equals the rating's
 * score come first, followed by those with a negative score, which are attached to every rating.
 */
using System;
using System.Linq;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
  /// <summary>
  /// Performs methods to get feedback ratings from given translationkeys
  /// </summary>
  public sealed class TranslationBasedFeedbackRatingRepository : IRepository<FeedbackRating>
  {
    private enum KeyType
    {
      Other,
      Rating,
      Explanation
    }

    [NotNull]
    private readonly ITranslationRepository _repository;
    [NotNull]
    private readonly TranslationBasedFeedbackRatingPrefixes _prefixes;
    public TranslationBasedFeedbackRatingRepository([NotNull]ITranslationRepository repository, [NotNull]TranslationBasedFeedbackRatingPrefixes prefixes)
    {
      _repository = repository ?? throw new ArgumentNullException(nameof(repository));
      _prefixes = prefixes ?? throw new ArgumentNullException(nameof(prefixes));
    }

    /// <inheritdoc />
    public IObservable<FeedbackRating> GetAll()
    {
      // ToArray waits until the key sequence completes, so nothing is emitted before GetKeys
      // completes.
      return _repository.GetKeys().Select(BuildRatingKey).ToArray().SelectMany(BuildRatings);
    }

    /// <summary>
    /// A negative score marks an explanation that is attached to every rating.
    /// </summary>
    private static bool HasNoScore([NotNull]FeedbackKeyInfo key)
    {
      return key.Score < 0;
    }

    private static bool IsExplanationKey([NotNull]FeedbackKeyInfo key)
    {
      return key.Type == KeyType.Explanation;
    }

    private static bool IsRatingKey([NotNull]FeedbackKeyInfo key)
    {
      return key.Type == KeyType.Rating;
    }

    [NotNull]
    private static string KeyName([NotNull]FeedbackKeyInfo key)
    {
      return key.Name;
    }

    private static int KeyScore([NotNull]FeedbackKeyInfo keyInfo)
    {
      return keyInfo.Score;
    }

    private static TranslationKey PeelTranslationKey([NotNull]FeedbackKeyInfo key)
    {
      return key.Key;
    }

    [NotNull]
    private FeedbackKeyInfo BuildRatingKey(TranslationKey key)
    {
      // The score written by GetKeyType is passed along, so it comes from whichever prefix rule
      // matched.
      return new FeedbackKeyInfo(key, GetKeyType(key.Name, out var score), score);
    }

    [NotNull]
    private IObservable<FeedbackRating> BuildRatings([ItemNotNull, NotNull] FeedbackKeyInfo[] keys)
    {
      // always cache explanation keys because we might have to get them multiple times
      var explanationKeys = keys
        .Where(IsExplanationKey)
        .OrderBy(KeyName)
        .ToArray();

      var ratingKeys = keys
        .Where(IsRatingKey)
        .OrderBy(KeyScore)
        .ToObservable();

      // SelectMany merges the per-rating observables, so the output order can follow when each
      // caption arrives rather than the score order.
      return ratingKeys.SelectMany(ratingKey => BuildRating(ratingKey, explanationKeys));
    }

    [NotNull]
    private IObservable<FeedbackRating> BuildRating([NotNull]FeedbackKeyInfo ratingKey, [ItemNotNull, NotNull]FeedbackKeyInfo[] explanationKeys)
    {
      return _repository.GetTranslation(ratingKey.Key).SelectMany(caption =>
      {
        return LoadExplanations(explanationKeys, ratingKey.Score).ToArray()
          .Select(explanations => new FeedbackRating(caption, ratingKey.Score, explanations));
      });
    }

    private KeyType GetKeyType([NotNull] string key, out int score)
    {
      // The rating prefix is tried first, so a key that matches both prefix rules counts as a
      // rating.
      if (_prefixes.TryMatchRating(key, out score))
      {
        return KeyType.Rating;
      }

      if (_prefixes.TryMatchExplanation(key, out score))
      {
        return KeyType.Explanation;
      }

      return KeyType.Other;
    }

    [NotNull]
    private IObservable<IImmediateTranslations> LoadExplanations([ItemNotNull, NotNull] FeedbackKeyInfo[] keys, int score)
    {
      // first we return the exact matching score explanations, than we return the none matching score explanations
      // because that way we show the more important explanations to the users and then the other ones
      var explanationKeys = keys.Where(key => key.Score == score)
        .Concat(keys.Where(HasNoScore)).ToObservable()
        .Select(PeelTranslationKey);

      // Concat subscribes to one translation at a time and keeps the order built above. For a
      // rating of score 2 with explanations scored 2, 3 and -1, the 2 comes first, then the -1,
      // and the 3 is left out.
      return explanationKeys.Select(_repository.GetTranslation).Concat();
    }

    private sealed class FeedbackKeyInfo
    {
      internal FeedbackKeyInfo(TranslationKey key, KeyType type, int score)
      {
        Key = key;
        Score = score;
        Type = type;
      }

      internal TranslationKey Key { get; }
      [NotNull]
      internal string Name => Key.Name;
      internal int Score { get; }
      internal KeyType Type { get; }

      public override string ToString()
      {
        // The format prints a sign for every score, for example (+3), (-1) or (+0).
        return $"({Score:+#;-#;+0}) {Type} '{Name}'";
      }
    }
  }
}
