/*
 * Reads an installed workflow's overview pages from "overview.json" under the workflow's resolved
 * relative path. Each page gets a translated title and a sequence of blocks. A block becomes text,
 * an image or an author list, checked in that order. Images and author portraits are loaded as
 * textures from the workflow's "assets" folder and wrapped into sprites.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   The overview pages of an installed workflow, read from its 'overview.json'.
  /// </summary>
  public sealed class WorkflowOverviewRepository : IWorkflowOverviewRepository
  {
    [NotNull] readonly IDataLoader _loader;
    [NotNull] readonly IEntityPathResolver<InstallableWorkflow> _pathResolver;

    public WorkflowOverviewRepository([NotNull] IDataLoader loader, [NotNull] IEntityPathResolver<InstallableWorkflow> pathResolver)
    {
      _loader = loader ?? throw new ArgumentNullException(nameof(loader));
      _pathResolver = pathResolver ?? throw new ArgumentNullException(nameof(pathResolver));
    }

    public IObservable<WorkflowOverviewPage> GetOverviewPages(InstallableWorkflow workflow)
    {
      var path = _pathResolver.ResolveRelativePath(workflow);
      // The page's zero-based index tags errors for a missing title or block list; for example, a
      // third page without blocks reports index 2. Blocks are mapped with a deferred Select, so
      // block errors arise when that sequence is enumerated.
      return _loader.LoadDataArray<WorkflowOverviewPageData>(path + "/overview.json").Select((page, index) =>
        new WorkflowOverviewPage(Translate(page.Title, index, nameof(page.Title)),
                                 (page.Blocks ?? throw new IncompleteDataException(index, nameof(page.Blocks))).Select(b => BuildBlock(b, path))));
    }

    [NotNull]
    IWorkflowOverviewBlock BuildBlock([NotNull] WorkflowOverviewPageData.BlockData block, [NotNull] string path)
    {
      // The first non-null field decides the block type, so a block with both Text and Image
      // becomes a text block. A block with none of the three throws, reported under the Text field
      // name.
      if (block.Text != null)
        return new WorkflowOverviewTextBlock(block.Text.ConvertToTranslationData().ToTranslation());
      if (block.Image != null)
        return new WorkflowOverviewImageBlock(LoadSprite(path, block.Image));
      if (block.Authors != null)
        return new WorkflowOverviewAuthorsBlock(block.Authors.Select(author =>
        {
          // The name serves as the author's displayed text and as the tag for errors about the
          // description or portrait.
          var name = author.Name ?? throw new IncompleteDataException(nameof(author.Name));
          return new WorkflowAuthor(new StaticImmediateText(name), Translate(author.Description, name, nameof(author.Description)),
                                    LoadSprite(path, author.Portrait ?? throw new IncompleteDataException(name, nameof(author.Portrait))));
        }));
      throw new IncompleteDataException(nameof(block.Text));
    }

    [NotNull]
    IObservable<Sprite> LoadSprite([NotNull] string path, [NotNull] string file) =>
      _loader.LoadTexture($"{path}/assets/{file}")
             .Select(texture => Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));

    [NotNull]
    static IImmediateTranslations Translate([CanBeNull] TranslationEntryRemoteData[] entries, object entry, [NotNull] string field) =>
      entries?.ConvertToTranslationData().ToTranslation() ?? throw new IncompleteDataException(entry, field);
  }
}
