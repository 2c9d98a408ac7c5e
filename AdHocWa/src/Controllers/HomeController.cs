/*
 * Index renders this controller's default view, with no model.
 */
using Microsoft.AspNetCore.Mvc;

namespace AdHocWa.Controllers
{
  public class HomeController : Controller
  {
    public IActionResult Index() 
    { 
      return View(); 
    }
  }
}
