/*
 * Handles one queued job per DoWork call. It receives a task from TaskQueue over DBConnection and
 * dispatches it by type to an X9Export method, or recalculates the item summary when no task is
 * waiting. A busy database causes a pause and a retry; any other error, or the last busy one, is
 * logged and swallowed.
 */
using MelsaRia.Tools;
using MelsaRia.Tools.Extensions;
using MelsaRia.Tools.Sql;
using System;
namespace MelsaRia.X9SQL
{
    public class TaskWorker : BaseThreadWorker
    {
		public MelsaRia.X9SQL.Export.ExportOptions ExportOptions { get; set; }
		public int NumberOfRetries { get; set; }
		public int WaitBetweenRetriesMs { get; set; }

		public TaskWorker() : base()
        {
			// With these defaults, a database that stays busy costs nine 10 second pauses before
			// the error is logged.
			NumberOfRetries = 10;
			WaitBetweenRetriesMs = 10000;
		}

		protected override bool DoWork()
        {
			bool waitForNext = false;
			try
			{
				// Process one task from the queue
				var task = TaskQueue.TaskReceive(DBConnection);
				// The task is received once, before the loop, so each retry works on the same
				// task.
				for (var rr = 0; rr < NumberOfRetries; rr++)
				{
					try
					{

						var options = new MelsaRia.X9SQL.Export.ExportOptions(this.ExportOptions);
						if (task != null)
						{
							// This is reset for every task, and only the return case turns it on.
							options.GeneratingReturn = false;
							string processCaption = TaskQueue.GetTaskType(task).InsertSpacesBeforeCaps().Replace("ICLFile", "ICL File");
							m_Log.LogInformationMessage(string.Format("Received {0}", processCaption));
							switch (TaskQueue.GetTaskType(task))
							{
								case "GenerateReturnICLFile":
									options.GeneratingReturn = true;
									options.ProcessVendors = this.ExportOptions.ProcessVendors;
									var X9T = new MelsaRia.X9SQL.Export.X9Export(DBConnection);
									X9T.GenerateReturnICLFile(task, options);
									break;
								case "GenerateICLFile":
									var X9 = new MelsaRia.X9SQL.Export.X9Export(DBConnection);
									X9.GenerateICLFile(task, options);
									break;
								case "ExtractImages":
									var X9I = new MelsaRia.X9SQL.Export.X9Export(DBConnection);
									X9I.ExtractImages(task, options);
									break;
								default:
									break;
							}
						}
						else
						{
							// Periodically recaluclate item summary.
							// When no task exists.
							MelsaRia.X9SQL.Maintain.X9Maintain.RecalcItemSummary(DBConnection);
						}

						break;
					}
					catch (Exception ex)
					{
						if (X9SQL.Utils.DBHelper.DatabaseIsBusy(ex))
						{
							if (rr >= NumberOfRetries - 1)
							{
								// Rethrow it, we failed
								throw;
							}
							else
							{
								// The first busy failure pauses without a warning; from the second
								// failure on, the attempt number rr + 1 is logged.
								if (rr > 0)
								{
									m_Log.LogWarningMessage(string.Format("Database is busy. Attempt {0} failed for {1}.  Trying again in {2}ms...", rr + 1, TaskQueue.GetTaskType(task), WaitBetweenRetriesMs));
								}
								System.Threading.Thread.Sleep(WaitBetweenRetriesMs);
							}
						}
						else
						{
							// Rethrow it, we failed
							throw;
						}
					}
				}

			}
			catch (Exception ex)
			{
				m_Log.LogErrorMessage(ex);
			}
			return waitForNext;
		}
    }
}
