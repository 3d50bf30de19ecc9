/*
 * Keeps a converted copy of the project file's version-control base in a hidden cache folder next
 * to the project file. The copy is tagged with the revision and the modeler version it came from.
 * EnsureUpToDate reuses the cache when the stored revision matches the working copy and no
 * conversion is needed. Otherwise it re-exports the base file, checks its version, loads it and
 * saves it back in place. The version and revision markers are written only after that save, so a
 * failed attempt does not record the new revision.
 */
using System;
using System.Globalization;
using System.IO;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.VersionControl
{
  public class RevProjectBaseFileCache
  {
    public const string CACHE_DIRECTORY_NAME = ".zenranix-cache";
    private const string BASE_FILE_NAME = "base_data";
    private const string BASE_REVISION_FILE_NAME = "base_rev";
    private const string BASE_MODELER_VERSION_FILE_NAME = "base_ver";

    private readonly string projectFilePath;

    public RevProjectBaseFileCache(string projectFilePath)
    {
      this.projectFilePath = projectFilePath;
    }

    private string CacheDir
    {
      // GetDirectoryName returns null for a root path, and ThrowIfNull turns that into an
      // exception instead of combining with null.
      get { return Path.Combine(ObjectUtil.ThrowIfNull(Path.GetDirectoryName(projectFilePath)), CACHE_DIRECTORY_NAME); }
    }

    public string BaseFilePath
    {
      get { return Path.Combine(CacheDir, BASE_FILE_NAME); }
    }

    public string BaseModelerVersion
    {
      get { return File.ReadAllText(BaseModelerVersionFilePath); }
    }

    private string BaseModelerVersionFilePath
    {
      get { return Path.Combine(CacheDir, BASE_MODELER_VERSION_FILE_NAME); }
    }

    private string BaseRevisionFilePath
    {
      get { return Path.Combine(CacheDir, BASE_REVISION_FILE_NAME); }
    }

    public bool EnsureUpToDate(IProgressInfo info)
    {
      long headRevision = SvnUtil.GetRevision(projectFilePath);

      // Short-circuits, so the export and conversion run only when the cache check fails. The
      // result is false if conversion isn't possible.
      var success = IsCachedBaseFileUpToDate(headRevision) || WriteAndConvertBaseFile(info, headRevision);
      return success;
    }

    private bool WriteAndConvertBaseFile(IProgressInfo info, long desiredRevision)
    {
      CreateCacheDir();
      SvnUtil.WriteBaseFile(projectFilePath, BaseFilePath);
      return ConvertBaseFileIfPossible(info, desiredRevision);
    }

    private void CreateCacheDir()
    {
      Directory.CreateDirectory(CacheDir);
      // SetAttributes replaces the directory's attributes with Hidden alone, on every rebuild.
      File.SetAttributes(CacheDir, FileAttributes.Hidden);
    }

    private bool ConvertBaseFileIfPossible(IProgressInfo info, long desiredRevision)
    {
      // Every early return below leaves both marker files untouched.
      Result<string> baseVersionResult = GetBaseVersion();
      if (baseVersionResult.Failed)
        return false;

      string baseVersion = baseVersionResult.Value;
      if (!ModelerVersion.CheckProjectVersion(baseVersion).Successful)
        return false;

      LoadResult loadResult = Loader30.DoLoad(info, BaseFilePath);
      if (loadResult.Status != LoadResultStatus.Success)
        return false;

      // Overwrites the exported base file with the loaded project, at the same path.
      Saver.DoSave(loadResult.Project, BaseFilePath, info);

      File.WriteAllText(BaseModelerVersionFilePath, baseVersion);
      // Written with invariant digits (for example "1234") so IsCachedBaseFileUpToDate can parse
      // it back.
      File.WriteAllText(BaseRevisionFilePath, desiredRevision.ToString(CultureInfo.InvariantCulture));
      return true;
    }

    private Result<string> GetBaseVersion()
    {
      try
      {
        Metadata metadata = null;
        // The metadata is captured from inside the lambda. Only StorageException becomes a failed
        // result; any other exception propagates.
        Database.Do(BaseFilePath, false, db => { return metadata = db.RetrieveMetadata(); });
        return Zenranix.Modeler.Utility.Result.Success(metadata.ProductVersion);
      }
      catch (StorageException ex)
      {
        return Zenranix.Modeler.Utility.Result.Failure<string>(ex.Message).WithException(ex);
      }
    }

    /// <summary>
    /// Any exception, such as an unreadable file or non-numeric text, counts as out of date and
    /// triggers a rebuild.
    /// </summary>
    private bool IsCachedBaseFileUpToDate(long targetRevision)
    {
      try
      {
        if (!File.Exists(BaseRevisionFilePath))
          return false;

        long currentRevision = long.Parse(File.ReadAllText(BaseRevisionFilePath));
        if (currentRevision != targetRevision)
          return false;

        return !RevUtil.IsConversionNeeded(BaseFilePath);
      }
      catch (Exception)
      {
        return false;
      }
    }
  }
}
